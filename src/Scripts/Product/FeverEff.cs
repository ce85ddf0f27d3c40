/*
 * Moves every child found at Start down-left by (20, 10) each frame. Once a child passes x -700 or
 * y -1100, it jumps back by (1500, 750), which makes the scroll loop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class FeverEff : MonoBehaviour {

	private List<GameObject> effList;

	// Use this for initialization
	void Start () {
		effList = new List<GameObject>();
		foreach (Transform obj in this.transform) {
			effList.Add(obj.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		for (int i=0; i<effList.Count; i++) {
			Vector3 pos = effList[i].transform.localPosition;
			// The step is per frame, not scaled by deltaTime, so the scroll speed follows the
			// frame rate.
			pos += new Vector3(-2, -1) * 10;
			if (pos.x < -700 || pos.y < -1100) {
				pos += new Vector3(1500 , 750); 
			}
			effList[i].transform.localPosition = pos;
		}
	}
}
