/*
 * Reports whether a dragged piece was dropped inside a target sprite's area, and passes two
 * animation-end notifications on to listeners.
 */
using UnityEngine;
using Selbenix.Framework;
using System;

[RequireComponent(typeof(DraggablePiece))]
public class CustomDraggablePieceReset : MonoBehaviour {

	[SerializeField]
	private UISprite m_sprite;

	private DraggablePiece m_dragElement;

	public Action<bool> onDrop;

	public Action onWrongAnswerAnimationEnd;

	public Action onReverseAnimationEnd;


	void Start () {
		gameObject.GetComponent<DraggablePiece> ().onDropCustom += onDropElement;
	}

	private void onDropElement(Vector3 dropPosition){
		// The rect is centred on the sprite's world position, with its lossy scale as width and
		// height. For example, a sprite at (4,2) scaled (2,1) spans x 3 to 5 and y 1.5 to 2.5.
		// Contains tests only x and y.
		Rect rectSprite = new Rect (m_sprite.transform.position.x- m_sprite.transform.lossyScale.x/2, m_sprite.transform.position.y-m_sprite.transform.lossyScale.y /2,m_sprite.transform.lossyScale.x,m_sprite.transform.lossyScale.y);
		if (onDrop != null) {
			onDrop.Invoke (rectSprite.Contains (dropPosition));
		}
	}


	/// <summary>
	/// Removes the handler added in Start, so the piece no longer calls into this component.
	/// </summary>
	private void OnDestroy(){
		gameObject.GetComponent<DraggablePiece> ().onDropCustom -= onDropElement;

	}

	public void handleWrongAnimationEnd(){
		if(onWrongAnswerAnimationEnd != null){
		
			onWrongAnswerAnimationEnd.Invoke ();
		}
	}
	public void handleReverseAnimationEnd(){
		if(onReverseAnimationEnd != null){

			onReverseAnimationEnd.Invoke ();
		}
	}
}
