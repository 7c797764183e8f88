/// <summary>
/// The owner a StateMachine runs its states for; states get it in enter.
/// </summary>
public interface IStatedObject
{
}
