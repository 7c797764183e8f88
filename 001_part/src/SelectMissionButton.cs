/*
 * Menu button for a mission entry that carries the number of stars won and a lock flag, with the
 * base button's sound disabled.
 */
using UnityEngine;

public class SelectMissionButton : MenuButton
{
    private int m_starsCount;
    private bool m_locked;

    public SelectMissionButton(FFrame frame, Vector2 position, float scale, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FAlign xAlign, FAlign yAlign, bool flipped, int wonStars)
        : base(frame, position, scale, entityEngine, spriteEngine, xAlign, yAlign, flipped){
        m_starsCount = wonStars;
        m_locked = false;
        disableSound = true;
    }

    public bool isLocked
    {
        get
        {
            return m_locked;
        }
    }

    public void setLocked()
    {            
        // Nothing in this class clears the lock again.
        m_locked = true;
    }
    
    public int StarsCount
    {
        get { return m_starsCount; }
    }
}
