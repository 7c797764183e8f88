/// <summary>
/// A state run by a StateMachine: the machine hands itself over, then calls enter, execute once per
/// update and exit when it leaves.
/// </summary>
public interface IState
{
	StateMachine stateMachine { get; set; }
	void enter(IStatedObject _parent);
	void execute();
	void exit();
}
