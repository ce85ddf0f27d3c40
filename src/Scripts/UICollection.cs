/*
 * Routes pointer events for the collection screen, choosing its behaviour by the name of the
 * GameObject it is attached to. Tab buttons switch the Collection mode and play a sound, and
 * numbered entries pass the press position to Collection. Story chapter and Delete buttons act on
 * release, and only when the press began on them and the pointer did not leave in between. If no
 * Collection object was found in Start, every handler returns at once.
 */
using System.Collections.Generic; //Dictionaryを使うときに必要

using System;						// Exception

//UI用
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UICollection : MonoBehaviour,  IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	private MainManager mm;
	private Collection collection;
	/// <summary>
	/// Set on pointer down, cleared on pointer exit and checked on pointer up, so an action fires
	/// only when the press and release both happen on this object.
	/// </summary>
	private bool pushFlag;
	
	// Use this for initialization
	void Start () {
		mm = MainManager.Instance;
		if(GameObject.Find("Collection")){
			collection = GameObject.Find("Collection").GetComponent<Collection>();
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if(!collection){
			return;
		}
		// Any name containing "No" matches here first, so it takes priority over every branch
		// below.
		if(gameObject.name.IndexOf("No") != -1){
			if(collection.GetMode() == Collection.Mode.goods){
				collection.PressGoodsNo(gameObject, eventData.pressPosition);
			}
			else
			if(collection.GetMode() == Collection.Mode.monster){
				collection.PressMonsterNo(gameObject, eventData.pressPosition);
			}
		}
		else
		if(gameObject.name == "Chapter_pro_story"){
			if(collection.GetMode() == Collection.Mode.story){
				pushFlag = true;
			}
		}
		else
		if(gameObject.name == "Chapter_epi_story"){
			if(collection.GetMode() == Collection.Mode.story){
				pushFlag = true;
			}
		}
		else
		if(gameObject.name == "Goods(Button)"){
			// The sound plays only when the mode actually changes; pressing the tab that is
			// already active does nothing.
			if(collection.GetMode() != Collection.Mode.goods){
				collection.SetMode(Collection.Mode.goods);
				SoundManager.Instance.PlaySE(SoundManager.se.SE_DECISION);
			}
		}
		else
		if(gameObject.name == "Monster(Button)"){
			if(collection.GetMode() != Collection.Mode.monster){
				collection.SetMode(Collection.Mode.monster);
				SoundManager.Instance.PlaySE(SoundManager.se.SE_DECISION);
			}
		}
		else
		if(gameObject.name == "Story(Button)"){
			if(collection.GetMode() != Collection.Mode.story){
				collection.SetMode(Collection.Mode.story);
				SoundManager.Instance.PlaySE(SoundManager.se.SE_DECISION);
			}
		}
		else
		if(gameObject.name == "ChangeAttribute(Image)"){
			collection.ChangeAttribute();
			SoundManager.Instance.PlaySE(SoundManager.se.SE_DECISION);
		}
		else
		if(gameObject.name == "Delete"){
			pushFlag = true;
		}
	}
    public void OnPointerUp(PointerEventData eventData)
    {
		if(!collection){
			return;
		}
		if(gameObject.name == "Chapter_pro_story"){
			if(collection.GetMode() == Collection.Mode.story && pushFlag){
				// Substring(8) drops the parent name's first eight characters and parses the rest.
				// A parent name with eight prefix characters followed by "3" gives chapter 3; any
				// non-numeric remainder throws.
				int chapter = int.Parse(gameObject.transform.parent.name.Substring(8));
				// The final argument is false for the prologue button here and true for the
				// epilogue button below.
				collection.PressStoryChapter(gameObject, eventData.pressPosition, chapter, false);
			}
		}
		else
		if(gameObject.name == "Chapter_epi_story"){
			if(collection.GetMode() == Collection.Mode.story && pushFlag){
				int chapter = int.Parse(gameObject.transform.parent.name.Substring(8));
				collection.PressStoryChapter(gameObject, eventData.pressPosition, chapter, true);
			}
		}
		else
		if(gameObject.name == "Delete"){
			if(pushFlag){
				mm.ShowAdvertisingInterstitial(MainManager.INTERSTITIAL_PLACE_COLLECTION);
				SoundManager.Instance.PlaySE(SoundManager.se.SE_DECISION);
			}
		}
    }
	public void OnPointerExit(PointerEventData eventData)
	{
		if(!collection){
			return;
		}
		if(gameObject.name == "Chapter_pro_story"){
			if(collection.GetMode() == Collection.Mode.story){
				pushFlag = false;
			}
		}
		else
		if(gameObject.name == "Chapter_epi_story"){
			if(collection.GetMode() == Collection.Mode.story){
				pushFlag = false;
			}
		}
		else
		if(gameObject.name == "Delete"){
			pushFlag = false;
		}
	}
}
