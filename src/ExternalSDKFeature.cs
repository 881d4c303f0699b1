/*
 * Wraps an initialization delegate as a feature that counts as active while SdKStorage is set;
 * InitDelegate must run before Init.
 */
using UnityEngine;


public class ExternalSDKFeature : IFeature
{
	public GameObject	SdKStorage;

	private InitFunc 	_anonymFunc;

	public ExternalSDKFeature() {
	}
	public void InitDelegate(InitFunc func)
	{
		_anonymFunc = func;
	}

	public bool IsActive
	{
		get { return (SdKStorage != null ? true : false);}

	}

	public void Init()
	{
		_anonymFunc();
	}
}
