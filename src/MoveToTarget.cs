/*
 * Flies this object toward a target transform and reports arrival through a callback. MoveTo turns
 * on the child's renderers, particle emitters and audio, then Update steps toward the target at
 * Speed units per second. Within one unit it snaps to the target, stops, and fires the callback.
 * On the next Update, Reset hides the effects and returns to the starting local position. MoveTo
 * needs Start to have cached the child components first.
 */
using UnityEngine;

public class MoveToTarget : MonoBehaviour
{
	public delegate void AttractivedHandler(object obj);
	public float Speed = 1.0f;
	private AttractivedHandler _onAtrractived;
	
	private Transform _target;
	private Transform _transform;
	private Transform _childTransform;
	private Vector3 _orginPos;
	private Renderer[] _pRenders;
	private ParticleEmitter[] _pEmitters;
	private AudioSource _cAudio;
	
	private bool _bStop = true;
	
	private bool _bReset;
	
	private object _obj;
	
	void Start()
	{
		_transform = transform;
		// Requires at least one child; its renderers and emitters are the visible effect.
		_childTransform = _transform.GetChild (0);
		_orginPos = transform.localPosition;
		_pEmitters = _childTransform.GetComponentsInChildren<ParticleEmitter>();
		_pRenders = _childTransform.GetComponentsInChildren<Renderer>();
		_cAudio = audio;
	}
	
	void Update()
	{
		// Set on arrival below, so the reset happens one frame after the callback fires.
		if(_bReset)
		{
			Reset();
		}
		
		// Moving is also skipped while the child object is inactive.
		if(!_bStop && _target != null && _childTransform.gameObject.activeSelf )
		{
			float length;
		
			Vector3 v = _target.position - _transform.position;
			length = v.magnitude;
		
			if(length > 1.0f)
			{
				Vector3 dir = (_target.position - _transform.position).normalized;
				// With Speed 2 and deltaTime 0.5 the object advances 1 unit this frame.
				_transform.position += dir*Speed*Time.deltaTime;
			}
			else
			{
				_transform.position = _target.position;
				_bReset = true;
				_bStop = true;
				if (_onAtrractived != null)
				{
					_onAtrractived(_obj);
				}
			}
		}
	}
	
	public void Reset()
	{
		for (int i=0; i<_pRenders.Length; i++)
		{
			_pRenders[i].enabled = false;
		}
		
		for(int i=0;i<_pEmitters.Length;++i)
		{
			_pEmitters[i].emit = false;
		}
	
		// Restores the local position captured in Start, ready for the next MoveTo.
		_transform.localPosition = _orginPos;
		_bReset = false;
	}
	
	public void MoveTo(Transform transT, AttractivedHandler attractivedHandler, object obj)
	{
		_onAtrractived = attractivedHandler;
		_target = transT;
		_obj = obj;
		for (int i=0; i<_pRenders.Length; i++)
		{
			_pRenders[i].enabled = true;
		}
		
		for(int i=0;i<_pEmitters.Length;++i)
		{
			_pEmitters[i].emit = true;
		}
		
		if(_cAudio != null)
		{
			_cAudio.Play();
		}
		// Clearing the flag keeps a reset still pending from the last arrival from undoing this
		// new move.
		_bReset = false;
		_bStop = false;
	}
	
	void  Awake(){
		// Awake runs before Start, so the configured Speed is in place before the first move.
		XDataMoveToTarget xData =  GetComponent<XDataMoveToTarget>();
		if(xData != null){
			this.enabled = xData.enabled;
			  Speed = xData.Speed;
		}
	}
	
}
