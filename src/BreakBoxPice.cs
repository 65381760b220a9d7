/*
 * Fades a box fragment's sprite to transparent over half a second with its collider off, then
 * destroys the fragment.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class BreakBoxPice : MonoBehaviour {
	public void Dispose() {
        collider2D.enabled = false;

        HOTween.To(GetComponent<tk2dSprite>(), 0.5f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.Linear).OnComplete(Over));
        
	}
    
    void Over() {
        Debug.Log("hao");
        Destroy(this.gameObject);
    }
}
