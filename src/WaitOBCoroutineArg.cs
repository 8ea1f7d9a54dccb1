/// <summary>
/// Data-object made for WaitOB coroutine.
/// </summary>
internal class WaitOBCoroutineArg
{
	/// <summary>
	/// Fields keep defaults until the caller sets them after construction.
	/// </summary>
	public WaitOBCoroutineArg ()
	{
	}
	//waiting time
	public float waitTime;
	//true for simple ob false for waterhazard
	public bool trueOb_falseWaterHazard;
}
