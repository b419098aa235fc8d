/*
 * Swaps the face mesh and materials on this object's SkinnedMeshRenderer to the skinMeshs entry
 * chosen by index. Update reapplies whenever index differs from the last applied one, so AddIndex
 * or an inspector edit takes effect on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;
[RequireComponent(typeof(SkinnedMeshRenderer))]
public class FaceMeshChange : MonoBehaviour {
	public int index;
	public List<SkinMeshs> skinMeshs;
	public SkinnedMeshRenderer smr { get { 
			_smr = _smr ?? GetComponent<SkinnedMeshRenderer>(); 
			return _smr; 
		}}
	public Material CheekMaterial{
		get{
			Material mat = null;
			foreach(var m in smr.materials){
				// If several materials match, the last one wins. The result is null if none match.
				if(m.name.StartsWith("fmi_cheek1")){
					mat = m;
				}
			}
			return mat;
		}
	}
	private SkinnedMeshRenderer _smr;

	/*
	 * プライベート変数
	 */
	int prevIndex;

	void Start() {
		prevIndex = index;
		ChangeFace(index);
	}

	void Update() {
		if( prevIndex != index ){
			ChangeFace( index );
		}
	}

	public void ChangeFace(int num){
		// A num at or past the count is ignored and prevIndex is left unchanged.
		if(num >= skinMeshs.Count){
			return;
		}
		smr.sharedMesh = skinMeshs [num].mesh;
		smr.materials= skinMeshs [num].Materials.ToArray();
		prevIndex = num;
	}

	public void AddIndex(){
		index ++;
		// Wraps around, so with three entries the index goes 0, 1, 2, 0.
		if(index >= skinMeshs.Count){
			index = 0;
		}
	}
	[System.Serializable]
	public class SkinMeshs{
		public List<Material> Materials;
		public Mesh mesh;
	}
}
