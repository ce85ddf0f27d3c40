/*
 * Runs a collection screen with three scrolling tabs (goods, monsters, story) and two paged detail
 * views, all switched through a single Mode value. Start caches UI nodes from fixed child paths,
 * sizes the two grids, shows the goods completion percentage and picks which story panels appear,
 * all from PlayerPrefs. Update builds the grid cells a few per frame, goods first and then
 * monsters, then runs the current mode, where count == 0 marks the first frame after SetMode.
 * Press methods store one pending press that Update resolves when the finger or mouse is released.
 * The detail move modes fill two alternating pages and slide them with iTween, and the tween's
 * completion callback returns to the resting detail mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Collection : MonoBehaviour
{
	/// <summary>
	/// Singletons cached in Start; every other method uses them, so Start must run first.
	/// </summary>
	private MainManager mm;
	private ResourceSprite rs;
	/// <summary>
	/// Scroll views for the three tabs; each is expected to have a ScrollRect and a "Content" child
	/// that holds the cells or chapters.
	/// </summary>
	private GameObject goods;
	private GameObject monster;

	private GameObject story;

	/// <summary>
	/// Detail panel with two children, Page0 and Page1, that take turns as the shown page and the
	/// incoming page.
	/// </summary>
	private GameObject detailGoods;

	private GameObject detailMonster;

	/// <summary>
	/// Shows the goods completion percentage; it is active only while the goods tab is shown.
	/// </summary>
	private GameObject goodsComplete;

	private GameObject goodsButton;

	private GameObject goodsBlackButton;

	private GameObject monsterButton;

	private GameObject monsterBlackButton;

	private GameObject storyButton;

	private GameObject storyBlackButton;

	/// <summary>
	/// Each tab has a Selected/Black image pair; the entry frame of a tab turns on Selected for
	/// that tab and Black for the other two.
	/// </summary>
	private GameObject goodsSelected;

	private GameObject goodsBlack;

	private GameObject monsterSelected;

	private GameObject monsterBlack;

	private GameObject storySelected;

	private GameObject storyBlack;

	/// <summary>
	/// Monster ids taken from the keys of SettingData.collectionMonsterList; grid cell i and
	/// detailIndex in monster mode both index this list, not the id itself.
	/// </summary>
	private List<int> monsterList;

	/// <summary>
	/// In goods detail it indexes collectionGoodsList; in monster detail it indexes monsterList.
	/// After a move starts it already points at the incoming item.
	/// </summary>
	private int detailIndex = 0;

	/// <summary>
	/// Which page, 0 or 1, is the one at rest; it flips every time a move starts.
	/// </summary>
	private int pageIndex = 0;
	/// <summary>
	/// Captured with a pending story press and passed to OpenStory when the press is released.
	/// </summary>
	private int storyChapter;
	private bool storyEpi;

	/// <summary>
	/// Stage flags for building cells over several frames: goods first, then monsters, then
	/// neither.
	/// </summary>
	private bool isGoodsNo = false;

	private bool isMonsterNo = false;

	/// <summary>
	/// Prefab for one grid cell, used for both the goods grid and the monster grid.
	/// </summary>
	private GameObject preNo;

	/// <summary>
	/// Index of the next cell to build in the current stage; reset to 0 between the goods and
	/// monster stages.
	/// </summary>
	private int noNum = 0;

	public enum Mode
	{
		goods,
		monster, 
		story,
		detailGoods,
		detailGoodsMove,
		detailMonster,
		detailMonsterMove
	}

	/// <summary>
	/// Changed only through SetMode, which also resets count.
	/// </summary>
	private Mode mode;

	/// <summary>
	/// Frames since the last SetMode; 0 triggers a mode's one-time setup and 10 ends the
	/// first-visit scroll pin.
	/// </summary>
	private int count = 0;

	/// <summary>
	/// Set once a tab's first-visit pin has finished, so later visits to that tab keep their scroll
	/// position.
	/// </summary>
	private bool initGoodsStopFlag = false;

	private bool initMonsterStopFlag = false;

	private bool initStoryStopFlag = false;

	/// <summary>
	/// Resting position of a detail page: x is 0 and y is read from Page0 when a detail view opens;
	/// moves offset the pages from this point.
	/// </summary>
	private float pageX = 0;

	private float pageY;


	/// <summary>
	/// Counts completed page moves across both detail views together.
	/// </summary>
	private int cnt = 0;	// 広告表示制御カウンタ

	// Use this for initialization
	void Start ()
	{
		// Each FindChild path below has to exist; when one is missing FindChild returns null and
		// reading .gameObject throws.
		mm = MainManager.Instance;
		rs = ResourceSprite.Instance;
		goods = transform.FindChild("UI/Goods").gameObject;
		monster = transform.FindChild("UI/Monster").gameObject;
		story = transform.FindChild("UI/Story").gameObject;
		detailGoods = transform.FindChild("UI/DetailGoods").gameObject;
		detailMonster = transform.FindChild("UI/DetailMonster").gameObject;
		goodsComplete = transform.FindChild("UI/GoodsComplete").gameObject;

		goodsSelected = transform.FindChild("UI/Goods(Button)/Selected(Image)").gameObject;
		goodsBlack = transform.FindChild("UI/Goods(Button)/Black(Image)").gameObject;
		monsterSelected = transform.FindChild("UI/Monster(Button)/Selected(Image)").gameObject;
		monsterBlack = transform.FindChild("UI/Monster(Button)/Black(Image)").gameObject;
		storySelected = transform.FindChild("UI/Story(Button)/Selected(Image)").gameObject;
		storyBlack = transform.FindChild("UI/Story(Button)/Black(Image)").gameObject;

		// Fixes the monster order for this screen; every later lookup by grid position depends on
		// it.
		monsterList = new List<int>(SettingData.collectionMonsterList.Keys);


		// Turning on isGoodsNo starts the cell build in Update.
		preNo = Resources.Load("Prefab/Collection/No") as GameObject;
		isGoodsNo = true;
		isMonsterNo = false;
		noNum = 0;

		// Content height is 350 plus 300 for each extra row of four; the division is integer
		// division, done before FloorToInt. With 10 goods, (10 - 1) / 4 = 2, so the height is 350
		// + 600 = 950.
		goods.transform.FindChild("Content").GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 350 + 300 * Mathf.FloorToInt((SettingData.collectionGoodsList.Length - 1) / 4));
		monster.transform.FindChild("Content").GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 350 + 300 * Mathf.FloorToInt((monsterList.Count - 1) / 4));

		// An item counts as owned when its PlayerPrefs count "item" + i is above zero.
		int total = 0;
		for (int i = 0; i < SettingData.collectionGoodsList.Length; i++)
		{
			if (PlayerPrefs.GetInt("item" + i) > 0)
			{
				total++;
			}
		}

		// The 1.0f makes the division use floats, and the result is floored: 7 owned out of 30
		// gives 23.33, shown as 23.
		int complete = Mathf.FloorToInt((1.0f * total / SettingData.collectionGoodsList.Length) * 100);
		goodsComplete.transform.FindChild("Num(Text)").GetComponent<Text>().text = complete.ToString();

		// The bound is inclusive, so the scene needs Chapter_0 through Chapter_MAX_CHAPTER; each
		// chapter shows its story panel if that part was played and its back panel otherwise.
		for(int i = 0;i <= MainManager.MAX_CHAPTER;i++)
		{
			bool flag_pro = (PlayerPrefs.GetInt("proStory" + i) > 0);
			bool flag_epi = (PlayerPrefs.GetInt("epiStory" + i) > 0);

			if(flag_pro)
			{
				story.transform.FindChild("Content/Chapter_"+i+"/Chapter_pro_story").gameObject.SetActive(true);
				story.transform.FindChild("Content/Chapter_"+i+"/Chapter_pro_back").gameObject.SetActive(false);
			}
			else
			{
				story.transform.FindChild("Content/Chapter_"+i+"/Chapter_pro_story").gameObject.SetActive(false);
				story.transform.FindChild("Content/Chapter_"+i+"/Chapter_pro_back").gameObject.SetActive(true);
			}

			if(flag_epi)
			{
				story.transform.FindChild("Content/Chapter_"+i+"/Chapter_epi_story").gameObject.SetActive(true);
				story.transform.FindChild("Content/Chapter_"+i+"/Chapter_epi_back").gameObject.SetActive(false);
			}
			else
			{
				story.transform.FindChild("Content/Chapter_"+i+"/Chapter_epi_story").gameObject.SetActive(false);
				story.transform.FindChild("Content/Chapter_"+i+"/Chapter_epi_back").gameObject.SetActive(true);
			}
		}

		SoundManager.Instance.StopBGM();
		SoundManager.Instance.StopSE();
		SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_MENU);

		// Only sets the mode; the goods tab's visibility is applied on the first Update, when
		// count is 0.
		SetMode(Mode.goods);
	}

	// Update is called once per frame
	void Update ()
	{
		// Builds at most five goods cells per frame to spread the instantiation cost. When the
		// last goods cell is made, the monster block below starts in the same frame.
		if (isGoodsNo)
		{
			for (int i = 0; i < 5; i++)
			{
				GameObject go = Instantiate(preNo);
				go.name = "No" + noNum;
				go.transform.SetParent(goods.transform.FindChild("Content"));
				// Four columns at x = col * 260 - 390 (so -390, -130, 130, 390) and rows 300 apart
				// starting at y = -40. For noNum 5: column 1, row 1, giving (-130, -340).
				go.transform.localPosition = new Vector3((noNum % 4) * 260 - 390, -Mathf.Floor(noNum / 4) * 300 - 40);
				go.transform.localScale = Vector3.one;
				// The label shows the 1-based number padded to two digits, one sprite per digit:
				// cell 4 gives "05". Only the first two characters are read.
				string sno = (noNum + 1).ToString().PadLeft(2, '0');
				for (int j = 0; j < 2; j++)
				{
					go.transform.FindChild("Num" + j + "(Image)").GetComponent<Image>().sprite = rs.numList[int.Parse(sno.Substring(j, 1))];
				}
				// A goods cell shows its linked monster's fire sprite when the item is owned and
				// the silhouette when it is not.
				int mi = int.Parse(SettingData.collectionGoodsList[noNum]["monster"].ToString());
				if (PlayerPrefs.GetInt("item" + noNum) > 0)
				{
					go.transform.FindChild("Item(Image)").GetComponent<Image>().sprite = rs.monsterFireList[mi];
				}
				else
				{
					go.transform.FindChild("Item(Image)").GetComponent<Image>().sprite = rs.monsterSilhouetteList[mi];
				}
				go.transform.FindChild("Item(Image)").GetComponent<Image>().SetNativeSize();
				noNum++;
				// Ends the goods stage and hands off to the monster stage, starting again from
				// cell 0.
				if (noNum == SettingData.collectionGoodsList.Length)
				{
					isGoodsNo = false;
					isMonsterNo = true;
					noNum = 0;
					break;
				}
			}
		}

		// Monster cells always start with the fire sprite; ChangeAttribute later swaps them. Cell
		// names "No" + i are the ones ChangeAttribute looks up.
		if (isMonsterNo)
		{
			for (int i = 0; i < 5; i++)
			{
				GameObject go = Instantiate(preNo);
				int mi = monsterList[noNum];
				go.name = "No" + noNum;
				go.transform.SetParent(monster.transform.FindChild("Content"));
				go.transform.localPosition = new Vector3((noNum % 4) * 260 - 390, -Mathf.Floor(noNum / 4) * 300 - 40);
				go.transform.localScale = Vector3.one;
				string sno = (noNum + 1).ToString().PadLeft(2, '0');
				for (int j = 0; j < 2; j++)
				{
					go.transform.FindChild("Num" + j + "(Image)").GetComponent<Image>().sprite = rs.numList[int.Parse(sno.Substring(j, 1))];
				}
				
				Sprite sprite = rs.monsterFireList[mi];
				go.transform.FindChild("Item(Image)").GetComponent<Image>().sprite = sprite;
				go.transform.FindChild("Item(Image)").GetComponent<Image>().SetNativeSize();
				// Resets the image scale, since SetNativeSize changes only the size.
				go.transform.FindChild("Item(Image)").transform.localScale = Vector2.one;

				noNum++;
				if (noNum == monsterList.Count)
				{
					isMonsterNo = false;
					break;
				}
			}
		}

		bool request;
		do
		{
			request = false;

			if (mode == Mode.goods)
			{
				// Entry frame of the goods tab: shows this tab and its highlight, and hides the
				// others and both detail panels.
				if (count == 0)
				{
					goods.SetActive(true);
					monster.SetActive(false);
					story.SetActive(false);
					detailGoods.SetActive(false);
					detailMonster.SetActive(false);
					goodsComplete.SetActive(true);
					goodsSelected.SetActive(true);
					goodsBlack.SetActive(false);
					monsterSelected.SetActive(false);
					monsterBlack.SetActive(true);
					storySelected.SetActive(false);
					storyBlack.SetActive(true);

					// On the first visit only, inertia is turned off and Content is held at zero
					// for frames 0 through 10. At frame 10 inertia returns and the flag is set, so
					// later visits are not reset.
					if (!initGoodsStopFlag)
					{
						goods.GetComponent<ScrollRect>().inertia = false;
					}
				}
				else if (count == 10)
				{
					if (!initGoodsStopFlag)
					{
						goods.GetComponent<ScrollRect>().inertia = true;
						initGoodsStopFlag = true;
					}
				}

				if (count <= 10 && !initGoodsStopFlag)
				{
					goods.transform.FindChild("Content").GetComponent<RectTransform>().localPosition = Vector3.zero;
				}
				// 押下
				if(pressNo != null)
				{
					// On smartphones only the first touch is checked for the release.
					if (mm.IsSmartphone()) // スマートフォン
					{
						if (Input.touchCount > 0)
						{
							Touch touch = Input.touches[0];
							if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							{
								if (Mathf.Abs(touch.position.y - pressPosition.y) < 30)
								{
									// The cell name "No" + index is cut after its two letters:
									// "No12" opens item 12.
									OpenDetailGoods(int.Parse(pressNo.name.Substring(2)));
								}
								pressNo = null;
							}
						}
					}
					else // PC
					{
						if (Input.GetMouseButtonUp(0))
						{
							if (Mathf.Abs(Input.mousePosition.y - pressPosition.y) < 30)
							{
								OpenDetailGoods(int.Parse(pressNo.name.Substring(2)));
							}
							pressNo = null;
						}
					}
				}
			}

			// Same flow as goods; the index taken from the cell name is a grid position, which
			// OpenDetailMonster stores as an index into monsterList.
			if (mode == Mode.monster)
			{
				if (count == 0)
				{
					goods.SetActive(false);
					monster.SetActive(true);
					story.SetActive(false);
					detailGoods.SetActive(false);
					detailMonster.SetActive(false);
					goodsComplete.SetActive(false);
					goodsSelected.SetActive(false);
					goodsBlack.SetActive(true);
					monsterSelected.SetActive(true);
					monsterBlack.SetActive(false);
					storySelected.SetActive(false);
					storyBlack.SetActive(true);

					if (!initMonsterStopFlag)
					{
						monster.GetComponent<ScrollRect>().inertia = false;
					}
				}
				else if (count == 10)
				{
					if (!initMonsterStopFlag)
					{
						monster.GetComponent<ScrollRect>().inertia = true;
						initMonsterStopFlag = true;
					}
				}
				
				if (count <= 10 && !initMonsterStopFlag)
				{
					monster.transform.FindChild("Content").GetComponent<RectTransform>().localPosition = Vector3.zero;
				}
				// 押下
				if(pressNo != null)
				{
					if (mm.IsSmartphone()) // スマートフォン
					{
						if (Input.touchCount > 0)
						{
							Touch touch = Input.touches[0];
							if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							{
								if (Mathf.Abs(touch.position.y - pressPosition.y) < 30)
								{
									OpenDetailMonster(int.Parse(pressNo.name.Substring(2)));
								}
								pressNo = null;
							}
						}
					}
					else // PC
					{
						if (Input.GetMouseButtonUp(0))
						{
							if (Mathf.Abs(Input.mousePosition.y - pressPosition.y) < 30)
							{
								OpenDetailMonster(int.Parse(pressNo.name.Substring(2)));
							}
							pressNo = null;
						}
					}
				}
			}
			// Story presses use their own pressChapter slot but reuse pressPosition, and the
			// released press opens the captured chapter and epilogue flag.
			if (mode == Mode.story)
			{
				if (count == 0)
				{
					goods.SetActive(false);
					monster.SetActive(false);
					story.SetActive(true);
					detailGoods.SetActive(false);
					detailMonster.SetActive(false);
					goodsComplete.SetActive(false);
					goodsSelected.SetActive(false);
					goodsBlack.SetActive(true);
					monsterSelected.SetActive(false);
					monsterBlack.SetActive(true);
					storySelected.SetActive(true);
					storyBlack.SetActive(false);

					if (!initStoryStopFlag)
					{
						story.GetComponent<ScrollRect>().inertia = false;
					}
				}
				else if (count == 10)
				{
					if (!initStoryStopFlag)
					{
						story.GetComponent<ScrollRect>().inertia = true;
						initStoryStopFlag = true;
					}
				}
				
				if (count <= 10 && !initStoryStopFlag)
				{
					story.transform.FindChild("Content").GetComponent<RectTransform>().localPosition = Vector3.zero;
				}
				if(pressChapter != null)
				{
					if (mm.IsSmartphone()) // スマートフォン
					{
						if (Input.touchCount > 0)
						{
							Touch touch = Input.touches[0];
							if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							{
								if (Mathf.Abs(touch.position.y - pressPosition.y) < 30)
								{
									OpenStory(storyChapter, storyEpi);
								}
								pressChapter = null;
							}
						}
					}
					else // PC
					{
						if (Input.GetMouseButtonUp(0))
						{
							if (Mathf.Abs(Input.mousePosition.y - pressPosition.y) < 30)
							{
								OpenStory(storyChapter, storyEpi);
							}
							pressChapter = null;
						}
					}
				}
			}
			// Entry frame: fills the resting page, puts it at the rest position and hides the
			// other page left over from a move.
			if (mode == Mode.detailGoods)
			{
				if (count == 0)
				{
					SetDetailGoods(pageIndex, detailIndex);
					detailGoods.transform.FindChild("Page" + pageIndex).transform.localPosition = new Vector3(pageX, pageY);
					detailGoods.transform.FindChild("Page" + ((pageIndex + 1) % 2)).gameObject.SetActive(false);
				}
			}
			// Move setup, run once: d is +1 forward and -1 back. Page i=0 gets the current item
			// and page i=1 gets the next item, wrapping around. With 30 goods, going back from 0
			// gives (0 - 1 + 30) % 30 = 29.
			if (mode == Mode.detailGoodsMove)
			{
				if (count == 0)
				{
					int d = (advance) ? 1 : -1;
					for (int i = 0; i < 2; i++)
					{
						int pi = (pageIndex + i) % 2;
						int di = (detailIndex + d * i + SettingData.collectionGoodsList.Length) % SettingData.collectionGoodsList.Length;
						SetDetailGoods(pi, di);
					}
					for (int i = 0; i < 2; i++)
					{
						int pi = (pageIndex + i) % 2;
						GameObject page = detailGoods.transform.FindChild("Page" + pi).gameObject;
						// Going forward, the current page slides from pageX to pageX - 1080 while
						// the incoming page starts at pageX + 1080 and slides to pageX. Going back
						// is the mirror image.
						float ix = (1080 * i) * d + pageX;
						float mx = (-1080 + (1080 * i)) * d + pageX;
						page.transform.localPosition = new Vector3(ix, pageY);
						// めくり終わりを知らせるのは入ってくるページだけ
						if (i == 1)
						{
							iTween.MoveTo(page, iTween.Hash("x", mx, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "OnMoveDetailGoodsComplete", "oncompletetarget", gameObject));
						}
						else
						{
							iTween.MoveTo(page, iTween.Hash("x", mx, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
						}
					}
					// Updated while the tween is still running, so both now describe the incoming
					// page. The mode stays detailGoodsMove until the completion callback.
					pageIndex = (pageIndex + 1) % 2;
					detailIndex = (detailIndex + d + SettingData.collectionGoodsList.Length) % SettingData.collectionGoodsList.Length;
				}
			}
			if (mode == Mode.detailMonster)
			{
				if (count == 0)
				{
					// Turns the list position into a monster id before filling the page.
					SetDetailMonster(pageIndex, monsterList[detailIndex]);
					detailMonster.transform.FindChild("Page" + pageIndex).transform.localPosition = new Vector3(pageX, pageY);
					detailMonster.transform.FindChild("Page" + ((pageIndex + 1) % 2)).gameObject.SetActive(false);
				}
			}
			// Same two-page slide as goods, with the wrap taken over monsterList.Count and ids
			// read through monsterList.
			if (mode == Mode.detailMonsterMove)
			{
				if (count == 0)
				{
					int d = (advance) ? 1 : -1;
					for (int i = 0; i < 2; i++)
					{
						int pi = (pageIndex + i) % 2;
						int di = (detailIndex + d * i + monsterList.Count) % monsterList.Count;
						SetDetailMonster(pi, monsterList[di]);
					}
					for (int i = 0; i < 2; i++)
					{
						int pi = (pageIndex + i) % 2;
						GameObject page = detailMonster.transform.FindChild("Page" + pi).gameObject;
						float ix = (1080 * i) * d + pageX;
						float mx = (-1080 + (1080 * i)) * d + pageX;
						page.transform.localPosition = new Vector3(ix, pageY);
						// めくり終わりを知らせるのは入ってくるページだけ
						if (i == 1)
						{
							iTween.MoveTo(page, iTween.Hash("x", mx, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "OnMoveDetailMonsterComplete", "oncompletetarget", gameObject));
						}
						else
						{
							iTween.MoveTo(page, iTween.Hash("x", mx, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
						}
					}
					pageIndex = (pageIndex + 1) % 2;
					detailIndex = (detailIndex + d + monsterList.Count) % monsterList.Count;
				}
			}

		}
		while (request);

		// Incremented after the mode logic, so the count == 0 branches run on exactly the first
		// Update after a SetMode.
		count++;
	}

	public Mode GetMode()
	{
		return mode;
	}

	/// <summary>
	/// Resetting count makes the next Update run the mode's entry setup, even if the mode does not
	/// change.
	/// </summary>
	public void SetMode(Mode mode)
	{
		this.mode = mode;
		count = 0;
	}

	/// <summary>
	/// The argument is a goods index. pageY is read from Page0, so both pages share that y during
	/// moves.
	/// </summary>
	public void OpenDetailGoods(int detailIndex)
	{
		SetMode(Mode.detailGoods);
		detailGoods.SetActive(true);
		this.detailIndex = detailIndex;
		pageIndex = 0;
		pageX = 0;
		pageY = detailGoods.transform.FindChild("Page0").localPosition.y;
	}

	public void CloseDetailGoods()
	{
		detailGoods.SetActive(false);
		SetMode(Mode.goods);
	}

	/// <summary>
	/// Direction of the last move request, read by Update on the first frame of a move mode.
	/// </summary>
	private bool advance;

	public void MoveDetailGoods(bool advance)
	{
		this.advance = advance;
		SetMode(Mode.detailGoodsMove);
	}

	/// <summary>
	/// Named as the iTween oncomplete target on the incoming page. It returns to detailGoods, whose
	/// entry frame redraws the resting page and hides the other one. On every seventh completion
	/// cnt goes back to 0 and an interstitial is shown.
	/// </summary>
	public void OnMoveDetailGoodsComplete()
	{
		SetMode(Mode.detailGoods);
		cnt++;
		if(cnt == 7)
		{
			cnt = 0;
			// 広告表示
			mm.ShowAdvertisingInterstitial(MainManager.INTERSTITIAL_PLACE_COLLECTION_DETAIL_MOVE);	// 9:ギャラリー
		}
	}

	/// <summary>
	/// The argument is a grid position, which is an index into monsterList and not a monster id.
	/// </summary>
	public void OpenDetailMonster(int detailIndex)
	{
		SetMode(Mode.detailMonster);
		detailMonster.SetActive(true);
		this.detailIndex = detailIndex;
		pageIndex = 0;
		pageX = 0;
		pageY = detailMonster.transform.FindChild("Page0").localPosition.y;
	}
	
	public void CloseDetailMonster()
	{
		detailMonster.SetActive(false);
		SetMode(Mode.monster);
	}
	
	public void MoveDetailMonster(bool advance)
	{
		this.advance = advance;
		SetMode(Mode.detailMonsterMove);
	}
	
	/// <summary>
	/// Shares cnt with the goods callback, so moves in either detail view add up toward the same
	/// interstitial.
	/// </summary>
	public void OnMoveDetailMonsterComplete()
	{
		SetMode(Mode.detailMonster);
		cnt++;
		if(cnt == 7)
		{
			cnt = 0;
			// 広告表示
			mm.ShowAdvertisingInterstitial(MainManager.INTERSTITIAL_PLACE_COLLECTION_DETAIL_MOVE);	// 9:ギャラリー
		}
	}

	/// <summary>
	/// One pending press shared by the goods and monster grids; it is set by PressGoodsNo or
	/// PressMonsterNo and cleared by Update on release.
	/// </summary>
	GameObject pressNo;
	Vector2 pressPosition;

	/// <summary>
	/// Ignored while another press is pending, so the first press is kept until it is released.
	/// </summary>
	public void PressGoodsNo(GameObject pressNo,Vector2 pressPosition)
	{
		if(this.pressNo == null)
		{
			this.pressNo = pressNo;
			this.pressPosition = pressPosition;
		}
	}
	public void PressMonsterNo(GameObject pressNo,Vector2 pressPosition)
	{
		if(this.pressNo == null)
		{
			this.pressNo = pressNo;
			this.pressPosition = pressPosition;
		}
	}

	/// <summary>
	/// Keeps the chapter and epilogue flag with the press, so the release opens the chapter that
	/// was pressed even if the pointer has moved.
	/// </summary>
	public void PressStoryChapter(GameObject pressChapter,Vector2 pressPosition,int chapter,bool epi)
	{
		if(this.pressChapter == null)
		{
			this.pressChapter = pressChapter;
			this.pressPosition = pressPosition;
			this.storyChapter = chapter;
			this.storyEpi = epi;
		}
	}

	GameObject pressChapter;

	/// <summary>
	/// ストーリー「behind the STAGE」表示.
	/// </summary>
	/// <param name="chapter">0:プロローグ,1~4:章</param>
	/// <param name="epi">エピローグをプレイしたか.</param>
	public void OpenStory(int chapter,bool epi)
	{
		// Sets the tapped panel back to unit scale with its TweenScale off, so it is at rest when
		// this screen is shown again. Then it deactivates this whole object, which stops Update.
		mm.StartCollectionStory(chapter,epi);

		Transform chapterPanel = transform.FindChild("UI/Story/Content/Chapter_"+chapter+"/Chapter_"+(epi?"epi":"pro")+"_story");
		chapterPanel.localScale = Vector3.one;
		chapterPanel.GetComponent<TweenScale>().enabled = false;

		gameObject.SetActive(false);

		// バナー広告非表示
		mm.SetVisibilityAdvertisingBanner(false);
	}

	/// <summary>
	/// Fills page pi with goods item di. It also sets UIDetail.itemIndex, so the page filled last
	/// wins; during a move that is the incoming page.
	/// </summary>
	private void SetDetailGoods(int pi, int di)
	{
		UIDetail.itemIndex = di;
		
		int num = PlayerPrefs.GetInt("item" + di);
		Hashtable it = SettingData.collectionGoodsList[di];
		
		int mi = int.Parse(it["monster"].ToString());

		GameObject page = detailGoods.transform.FindChild("Page" + pi).gameObject;
		// A count of 0 means not owned: the page shows "？？？" and the hint, hides the image and
		// share icons, and raises Name to y 10 instead of -10.
		if (num == 0)
		{
			page.transform.FindChild("Name2(Text)").gameObject.SetActive(false);
			page.transform.FindChild("Item(Image)").gameObject.SetActive(false);
			page.transform.FindChild("ItemBlack(Image)").gameObject.SetActive(true);
			page.transform.FindChild("Twitter(Image)").gameObject.SetActive(false);
			page.transform.FindChild("Facebook(Image)").gameObject.SetActive(false);
			page.transform.FindChild("Line(Image)").gameObject.SetActive(false);

			page.transform.FindChild("Name(Text)").localPosition = new Vector3(0, 10);
			page.transform.FindChild("Name(Text)").GetComponent<Text>().text = "？？？";
			page.transform.FindChild("Description(Text)").GetComponent<Text>().alignment = TextAnchor.UpperCenter;
			page.transform.FindChild("Description(Text)").GetComponent<Text>().text = "\n\n" + it["hint"];
			page.transform.FindChild("Possesion(Text)").GetComponent<Text>().text = "発行部数 : " + num;
		}
		else
		{
			page.transform.FindChild("Name2(Text)").gameObject.SetActive(true);
			page.transform.FindChild("Item(Image)").gameObject.SetActive(true);
			page.transform.FindChild("ItemBlack(Image)").gameObject.SetActive(false);
			page.transform.FindChild("Twitter(Image)").gameObject.SetActive(true);
			page.transform.FindChild("Facebook(Image)").gameObject.SetActive(true);
			page.transform.FindChild("Line(Image)").gameObject.SetActive(true);

			page.transform.FindChild("Name(Text)").localPosition = new Vector3(0, -10);
			// Owned goods take their names from the linked monster's entry and their image from
			// rs.itemList at the same goods index.
			page.transform.FindChild("Name(Text)").GetComponent<Text>().text = SettingData.collectionMonsterList[mi]["name"].ToString();
			page.transform.FindChild("Name2(Text)").GetComponent<Text>().text = SettingData.collectionMonsterList[mi]["name2"].ToString();
			page.transform.FindChild("Item(Image)").GetComponent<Image>().sprite = rs.itemList[di];
			page.transform.FindChild("Item(Image)").GetComponent<Image>().SetNativeSize();
			page.transform.FindChild("Description(Text)").GetComponent<Text>().alignment = TextAnchor.UpperLeft;
			page.transform.FindChild("Description(Text)").GetComponent<Text>().text = it["description"].ToString();
			page.transform.FindChild("Possesion(Text)").GetComponent<Text>().text = "発行部数 : " + num;
		}
		page.SetActive(true);

	}

	/// <summary>
	/// Chooses the fire or water sprite list and the matching PlayerPrefs count key;
	/// ChangeAttribute flips it, and it stays in effect across page moves.
	/// </summary>
	private bool isMonsterFire = true;

	/// <summary>
	/// The argument is a monster id, already mapped through monsterList. The page and
	/// UIDetail.itemIndex are set before anything else.
	/// </summary>
	private void SetDetailMonster(int pi, int id)
	{
		GameObject page = detailMonster.transform.FindChild("Page" + pi).gameObject;
		UIDetail.itemIndex = id;
		int num = 0;
		Hashtable ht;
		Sprite sprite;
		bool isFound = true;
		if (isMonsterFire)
		{
			ht = SettingData.collectionMonsterList[id];
			sprite = rs.monsterFireList[id];
			num = PlayerPrefs.GetInt("monsterFireSubjugation" + id);
			page.transform.FindChild("Attribute/Attribute(Image)").GetComponent<Image>().sprite = rs.collection_water;
			page.transform.FindChild("Attribute").gameObject.SetActive(true);
		}
		else
		{
			ht = SettingData.collectionMonsterList[id];
			sprite = rs.monsterWaterList[id];
			num = PlayerPrefs.GetInt("monsterWaterSubjugation" + id);
			page.transform.FindChild("Attribute/Attribute(Image)").GetComponent<Image>().sprite = rs.collection_fire;
			page.transform.FindChild("Attribute").gameObject.SetActive(true);
		}
		if (!isFound)
		{
			page.transform.FindChild("Item(Image)").gameObject.SetActive(false);
			page.transform.FindChild("Name2(Text)").gameObject.SetActive(false);
			page.transform.FindChild("TwitterMonster(Image)").gameObject.SetActive(false);
			page.transform.FindChild("FacebookMonster(Image)").gameObject.SetActive(false);
			page.transform.FindChild("LineMonster(Image)").gameObject.SetActive(false);
			page.transform.FindChild("Name(Text)").GetComponent<Text>().text = "？？？";
			page.transform.FindChild("Description(Text)").GetComponent<Text>().alignment = TextAnchor.UpperCenter;
			page.transform.FindChild("Description(Text)").GetComponent<Text>().text = "\n\n？？？";

			page.transform.FindChild("Status/Team(Text)").GetComponent<Text>().text = "？？？";
			page.transform.FindChild("Status/Birthday(Text)").GetComponent<Text>().text = "？？？";
			page.transform.FindChild("Possesion(Text)").GetComponent<Text>().text = "出演数 : " + num;
		}
		else
		{
			page.transform.FindChild("Item(Image)").gameObject.SetActive(true);
			page.transform.FindChild("Name2(Text)").gameObject.SetActive(true);
			page.transform.FindChild("TwitterMonster(Image)").gameObject.SetActive(true);
			page.transform.FindChild("FacebookMonster(Image)").gameObject.SetActive(true);
			page.transform.FindChild("LineMonster(Image)").gameObject.SetActive(true);
			page.transform.FindChild("Name(Text)").GetComponent<Text>().text = ht["name"].ToString();
			page.transform.FindChild("Name2(Text)").GetComponent<Text>().text = ht["name2"].ToString();

			page.transform.FindChild("Item(Image)").GetComponent<Image>().sprite = sprite;
			page.transform.FindChild("Item(Image)").GetComponent<Image>().SetNativeSize();
			// Set after SetNativeSize so the image shows at 1.8 times its native size.
			page.transform.FindChild("Item(Image)").localScale = Vector2.one * 1.8f;

			page.transform.FindChild("Description(Text)").GetComponent<Text>().alignment = TextAnchor.UpperLeft;
			page.transform.FindChild("Description(Text)").GetComponent<Text>().text = ht["introduction"].ToString();

			page.transform.FindChild("Status/Team(Text)").GetComponent<Text>().text = ht["team"].ToString();
			page.transform.FindChild("Status/Birthday(Text)").GetComponent<Text>().text = ht["birthday"].ToString();
			page.transform.FindChild("Possesion(Text)").GetComponent<Text>().text = "出演数 : " + num;

			// Looks for the first goods entry whose "monster" field equals this id. If that item
			// is owned at least once, introduction2 is added after the introduction.
			int goodsId = -1;
			
			// 対応するグッズを探す
			for(int i = 0;i < SettingData.collectionGoodsList.Length;i++)
			{
				int mi = int.Parse(SettingData.collectionGoodsList[i]["monster"].ToString());
				if(mi == id)
				{
					goodsId = i;
					break;
				}
			}

			// グッズを持っている場合
			if(goodsId != -1 && PlayerPrefs.GetInt("item" + goodsId) >= 1)
			{
				Text descriptionText = page.transform.FindChild("Description(Text)").GetComponent<Text>();
				descriptionText.text += "\n" + ht["introduction2"];
			}


		}
		page.SetActive(true);
	}

	/// <summary>
	/// Flips the variant and redraws the resting detail page with it. It then swaps the sprite in
	/// every monster grid cell; cell "No" + i matches position i in monsterList, the same order
	/// used when the cells were built.
	/// </summary>
	public void ChangeAttribute()
	{
		isMonsterFire = !isMonsterFire;
		SetDetailMonster(pageIndex, monsterList[detailIndex]);

		for (int i = 0; i < monsterList.Count; i++)
		{
			int mi = monsterList[i];
			Sprite sprite;
			if (isMonsterFire)
			{
				sprite = rs.monsterFireList[mi];
			}
			else
			{
				sprite = rs.monsterWaterList[mi];
			}
			GameObject content = monster.transform.FindChild("Content/No" + i).gameObject;
			content.transform.FindChild("Item(Image)").GetComponent<Image>().sprite = sprite;
			content.transform.FindChild("Item(Image)").GetComponent<Image>().SetNativeSize();
		}
	}
}
