/*
 * At start, replaces the bones of this object's skinned mesh renderer with the bones array set in
 * the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Test : MonoBehaviour
{
	public Transform[] bones;

   	public virtual void Start () {
		SkinnedMeshRenderer meshrenderer = (SkinnedMeshRenderer) GetComponent(typeof(Renderer));
		meshrenderer.bones = bones;
	}
   	public virtual void Update () {
	}
   	public virtual void Main () {}
}
