/*
 * Base MonoBehaviour whose empty virtual open and close hooks subclasses override.
 */
using UnityEngine;

public class ScorecardBase : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public virtual void OpenPause()
	{
	}

	public virtual void OpenResult()
	{
	}

	public virtual void Close()
	{
	}
}
