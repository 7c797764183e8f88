/*
 * MonoBehaviour singleton exposing a Game Center connection flag and an empty initialization
 * callback; it is created lazily from a Resources prefab.
 */
using UnityEngine;

// callback from MSDK
public class GameCenterManager : MonoBehaviour
{
    private bool m_connectedToGameCenter = false;

    #region Singleton

    static private GameCenterManager s_instance = null;

    static public GameCenterManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                // First access loads and instantiates the prefab and caches its component; later
                // calls reuse it while the cached reference stays non-null.
                s_instance = Instantiate<GameObject>(Resources.Load("GameCenterManager") as GameObject).GetComponent<GameCenterManager>();
            }

            return s_instance;
        }
    }

    #endregion

    //=================================================
    // Properties
    //
    public bool ConnectedToGameCenter { get { return m_connectedToGameCenter; } }


    #region MsdkGameListenerBus

    public void OnMsdkInitialized()
    {
    }

    #endregion
}
