/*
 * Groups a stage's serialized layers and sends movement commands to each of them. The base layer
 * leads: CheckLayerMoveStop waits until it stops moving and then stops every layer at once. So the
 * whole stage can stop or travel a set distance by following just that one layer.
 */
using UnityEngine;
using System.Collections;

public class StageSetting : MonoBehaviour {

	#region instance member

	[SerializeField]
	private StageLayer[] _stageLayers;
	/// <summary>
	/// True when the array is null or empty, or when no layer that is set is moving.
	/// </summary>
	public bool IsAllLayerStoped
	{
		get
		{
			if(_stageLayers != null)
			{
				for(int index = 0; index < _stageLayers.Length; ++index)
				{
					if(_stageLayers[index] != null && _stageLayers[index].IsLayerMoving)
						return false;
				}
			}
			
			return true;
		}
	}
	#endregion

	public void InitStageSetting()
	{

		if(_stageLayers != null)
		{
			for(int index = 0; index < _stageLayers.Length; ++index)
			{
				if( _stageLayers[index] != null)
				{
					_stageLayers[index].InitStageLayer();
				}
			}
		}

	}

	/// <summary>
	/// Returns null when the index is past the end or the slot is empty.
	/// </summary>
	public StageLayer GetStageLayer(int layerIndex)
	{
		if( _stageLayers.Length > layerIndex && _stageLayers[layerIndex] != null)
			return _stageLayers[layerIndex];

		return null;
	}

	public void ChangeStageMoveSpeed(float changeMoveSpeed)
	{
		for(int index = 0; index < _stageLayers.Length; ++index)
		{
			if(_stageLayers[index] != null)
			{
				_stageLayers[index].SetLayerMoveSpeed(changeMoveSpeed);
			}
		}
	}

	/// <summary>
	/// When stopStage is set, each base layer gets a watcher that stops all layers once it stops.
	/// </summary>
	public void StageMoveStart(bool stopStage, bool firstStart)
	{
		for(int index = 0; index < _stageLayers.Length; ++index)
		{
			_stageLayers[index].LayerMoveStart(firstStart);

			if(_stageLayers[index].baseLayer && stopStage)
			{
				StartCoroutine(CheckLayerMoveStop(_stageLayers[index]));
			}
		}
	}

	/// <summary>
	/// Checks once a frame, then stops each layer directly.
	/// </summary>
	private IEnumerator CheckLayerMoveStop(StageLayer checkLayer)
	{
		while(checkLayer.IsLayerMoving)
			yield return null;
		
		for(int index = 0; index < _stageLayers.Length; ++index)
		{
			_stageLayers[index].LayerMoveStop(true);
		}
	}
	
	/// <summary>
	/// Without stopDirectly, only the first base layer gets a gradual stop. The break skips the
	/// rest, and the other layers stop when its watcher finishes.
	/// </summary>
	public void StageMoveStop(bool stopDirectly)
	{
		for(int index = 0; index < _stageLayers.Length; ++index)
		{
			if(stopDirectly)
			{
				_stageLayers[index].LayerMoveStop(stopDirectly);
			}
			else if(_stageLayers[index].baseLayer)
			{
				_stageLayers[index].LayerMoveStop(false);
				StartCoroutine(CheckLayerMoveStop(_stageLayers[index]));
				break;
			}
			
		}
	}

	/// <summary>
	/// Only base layers move by the distance; the others just start moving and are stopped by the
	/// base layer's watcher.
	/// </summary>
	public void StageMoveToDistance(float distance)
	{
		for(int index = 0; index < _stageLayers.Length; ++index)
		{
			if(_stageLayers[index].baseLayer)
			{
				_stageLayers[index].LayerMoveStart(distance);
				StartCoroutine(CheckLayerMoveStop(_stageLayers[index]));
			}
			else {
				_stageLayers[index].LayerMoveStart(false);
			}
		}
	}
}
