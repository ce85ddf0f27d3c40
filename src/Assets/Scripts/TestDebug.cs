/*
 * A debug panel that copies saved progress from PlayerPrefs into on-screen input fields and writes
 * edited values back. OnEnable hides the advertising icon and banner, clears resetFlag and fills
 * the fields through SetInput. SetData then parses each field, saves only values that differ from
 * what is stored, and pushes some of them into MainManager or a live Area. It finally sets
 * MainManager.debugNum to 2 when anything changed or resetFlag is set, and to 1 otherwise. Each
 * field is parsed in its own try block, so text that is not a number is skipped without stopping
 * the others.
 */
using UnityEngine;
using UnityEngine.UI;				//UIのために追加

public class TestDebug : MonoBehaviour {

	private MainManager mm;
	/// <summary>
	/// Cleared in OnEnable; if other code sets it before SetData runs, debugNum becomes 2 even when
	/// no field changed.
	/// </summary>
	[HideInInspector] public bool resetFlag;

	// Use this for initialization
	void Start () {
		mm = MainManager.Instance;
	}	

	public void SetInput()
	{
		//殲滅数入力
		InputField inputItem;

		InputField inputMoney = GameObject.Find("Money(InputField)").GetComponent<InputField>();
		InputField inputChapter = GameObject.Find("Chapter(InputField)").GetComponent<InputField>();
		InputField inputRound = GameObject.Find("Round(InputField)").GetComponent<InputField>();
		InputField inputCombo = GameObject.Find("Combo(InputField)").GetComponent<InputField>();
		InputField inputMeter = GameObject.Find("Meter(InputField)").GetComponent<InputField>();

		inputMoney.text = PlayerPrefs.GetInt("money").ToString();
		// The chapter is stored zero-based but shown one-based, so a stored 0 appears as "1";
		// SetData subtracts 1 again.
		inputChapter.text = (PlayerPrefs.GetInt("chapter") + 1).ToString();
		inputRound.text = PlayerPrefs.GetInt("round").ToString();
		inputCombo.text = PlayerPrefs.GetInt("combo").ToString();
		inputMeter.text = PlayerPrefs.GetFloat("meter").ToString();

		InputField inputBanner1 = GameObject.Find("Banner1(InputField)").GetComponent<InputField>();
		InputField inputBanner2 = GameObject.Find("Banner2(InputField)").GetComponent<InputField>();
		InputField inputBanner3 = GameObject.Find("Banner3(InputField)").GetComponent<InputField>();
		InputField inputBanner4 = GameObject.Find("Banner4(InputField)").GetComponent<InputField>();
		InputField inputBanner5 = GameObject.Find("Banner5(InputField)").GetComponent<InputField>();
		// The banner fields always start at 0, so SetData only triggers a banner when a nonzero
		// value is typed after the panel opens.
		inputBanner1.text = 0.ToString();
		inputBanner2.text = 0.ToString();
		inputBanner3.text = 0.ToString();
		inputBanner4.text = 0.ToString();
		inputBanner5.text = 0.ToString();

		// Items 0 through 25 inclusive, 26 fields. None of these lookups is caught, so each named
		// object must exist in the scene.
		for(int og = 0; og <= 25; og ++){
			inputItem = GameObject.Find("Item_InputField_" + og).GetComponent<InputField>();
			inputItem.text = PlayerPrefs.GetInt("item" + og).ToString();
		}
		// Monsters 0 through 16 inclusive, 17 fields.
		for(int monster = 0; monster <= 16; monster ++){
			inputItem = GameObject.Find("Mon_InputField_" + monster).GetComponent<InputField>();
			inputItem.text = PlayerPrefs.GetInt("monsterFireSubjugation" + monster).ToString();
		}
		inputItem = GameObject.Find("heroSubjugation(InputField)").GetComponent<InputField>();
		inputItem.text = PlayerPrefs.GetInt("heroSubjugation").ToString();
		inputItem = GameObject.Find("heroineSubjugation(InputField)").GetComponent<InputField>();
		inputItem.text = PlayerPrefs.GetInt("heroineSubjugation").ToString();
	}

	public void SetData()
	{
		// chapterFlag means the chapter or round changed, which rewrites story progress and resets
		// the game; dataFlag means any saved value changed.
		bool chapterFlag = false;
		bool dataFlag = false;
		// These start from the current MainManager values, so if only one of chapter or round is
		// edited, the other keeps its current value in the story loop below.
		int chapter = mm.chapter;
		int round = mm.round;

		//所持金の設定
		try
		{
			InputField inputMoney = GameObject.Find("Money(InputField)").GetComponent<InputField>();
			// int.Parse throws on empty or non-numeric text; the empty catch then leaves the money
			// untouched.
			int money = int.Parse(inputMoney.text);
			if(money != PlayerPrefs.GetInt("money")){
				PlayerPrefs.SetInt("money", money);
				mm.money = money;
			}
		}
		catch{
		}

		//章の設定
		try
		{
			InputField inputChapter = GameObject.Find("Chapter(InputField)").GetComponent<InputField>();
			// Typing "3" stores chapter 2.
			int chapter1 = int.Parse(inputChapter.text) - 1;
			if(chapter1 != PlayerPrefs.GetInt("chapter")){
				PlayerPrefs.SetInt("chapter", chapter1);
				mm.chapter = chapter1;
				chapter = chapter1;
				chapterFlag = true;
				dataFlag = true;
			}
		}
		catch{
		}

		//回の設定
		try
		{
			InputField inputRound = GameObject.Find("Round(InputField)").GetComponent<InputField>();
			int round1 = int.Parse(inputRound.text);
			if(round1 != PlayerPrefs.GetInt("round")){
				PlayerPrefs.SetInt("round", round1);
				mm.round = round1;
				round = round1;
				chapterFlag = true;
				dataFlag = true;
			}
		}
		catch{
		}

		//コンボ数の設定
		try
		{
			InputField inputCombo = GameObject.Find("Combo(InputField)").GetComponent<InputField>();
			int combo = int.Parse(inputCombo.text);
			if(combo != PlayerPrefs.GetInt("combo")){
				PlayerPrefs.SetInt("combo", combo);
				// The combo is also pushed into the Area object when one is in the scene.
				if(GameObject.Find("Area")) GameObject.Find("Area").GetComponent<Area>().combo = combo;
				dataFlag = true;
			}
		}
		catch{
		}

		//メーターの設定
		try
		{
			InputField inputMeter = GameObject.Find("Meter(InputField)").GetComponent<InputField>();
			float meter = float.Parse(inputMeter.text);
			float meter1 = PlayerPrefs.GetFloat("meter");
			// Only the integer parts are compared: stored 12.3 and typed 12.9 count as equal, so a
			// purely fractional edit is not saved.
			if(((int)meter) != ((int)meter1)){
				PlayerPrefs.SetFloat("meter", meter);
				PlayerPrefs.SetFloat("nextBaggageMeter", meter);
				dataFlag = true;
			}
		}
		catch{
		}

		try
		{
			//バナーの表示設定
			if(GameObject.Find("Container").transform.FindChild("Game/Area")){
				InputField inputBanner1 = GameObject.Find("Banner1(InputField)").GetComponent<InputField>();
				int banner = int.Parse(inputBanner1.text);
				if(banner != 0){
					GameObject.Find("Container").transform.FindChild("Game/Area").GetComponent<Area>().TestDebugBanner1On();
				}
				InputField inputBanner2 = GameObject.Find("Banner2(InputField)").GetComponent<InputField>();
				int banner2 = int.Parse(inputBanner2.text);
				if(banner2 != 0){
					GameObject.Find("Container").transform.FindChild("Game/Area").GetComponent<Area>().TestDebugBanner2On();
				}
				InputField inputBanner3 = GameObject.Find("Banner3(InputField)").GetComponent<InputField>();
				int banner3 = int.Parse(inputBanner3.text);
				if(banner3 != 0){
					GameObject.Find("Container").transform.FindChild("Game/Area").GetComponent<Area>().TestDebugBanner3On();
				}
				InputField inputBanner4 = GameObject.Find("Banner4(InputField)").GetComponent<InputField>();
				int banner4 = int.Parse(inputBanner4.text);
				if(banner4 != 0){
					GameObject.Find("Container").transform.FindChild("Game/Area").GetComponent<Area>().TestDebugBanner4On();
				}
				InputField inputBanner5 = GameObject.Find("Banner5(InputField)").GetComponent<InputField>();
				int banner5 = int.Parse(inputBanner5.text);
				if(banner5 != 0){
					GameObject.Find("Container").transform.FindChild("Game/Area").GetComponent<Area>().TestDebugBanner5On();
				}
			}
		}
		catch{
		}

		for(int og = 0; og <= 25; og ++){
			InputField inputItem = GameObject.Find("Item_InputField_" + og).GetComponent<InputField>();
			// The try is inside the loop, so one bad item field does not stop the remaining items
			// from being saved.
			try
			{
				int item = int.Parse(inputItem.text);
				if(item != PlayerPrefs.GetInt("item" + og)){
					PlayerPrefs.SetInt("item" + og, item);
					dataFlag = true;
				}
			}
			catch{
			}
		}
		for(int monster = 0; monster <= 16; monster ++){
			InputField inputItem = GameObject.Find("Mon_InputField_" + monster).GetComponent<InputField>();
			try
			{
				int item = int.Parse(inputItem.text);
				if(item != PlayerPrefs.GetInt("monsterFireSubjugation" + monster)){
					PlayerPrefs.SetInt("monsterFireSubjugation" + monster, item);
					dataFlag = true;
				}
			}
			catch{
			}
		}
		try
		{
			InputField inputHeroSubjugation = GameObject.Find("heroSubjugation(InputField)").GetComponent<InputField>();
			int heroSubjugation = int.Parse(inputHeroSubjugation.text);
			if(heroSubjugation != PlayerPrefs.GetInt("heroSubjugation")){
				PlayerPrefs.SetInt("heroSubjugation", heroSubjugation);
				dataFlag = true;
			}
		}
		catch{
		}
		try
		{
			InputField inputHeroineSubjugation = GameObject.Find("heroineSubjugation(InputField)").GetComponent<InputField>();
			int heroineSubjugation = int.Parse(inputHeroineSubjugation.text);
			if(heroineSubjugation != PlayerPrefs.GetInt("heroineSubjugation")){
				PlayerPrefs.SetInt("heroineSubjugation", heroineSubjugation);
				dataFlag = true;
			}
		}
		catch{
		}

		if(chapterFlag){
			// Chapters before the current one get round+1 and the rest get round. For example,
			// chapter 2 and round 1 give slots 0–1 the value 2 and slots 2–9 the value 1.
			for(int og = 0; og < 10; og ++){
				//プロローグストーリーのステータス
				int value;
				if(og < chapter){
					value = 1;
				}else{
					value = 0;
				}
				PlayerPrefs.SetInt( "proStory" + og, round + value);
				PlayerPrefs.SetInt( "game" + og, round + value);
				PlayerPrefs.SetInt( "epiStory" + og, round + value);
			}
			// Called only after the story keys are rewritten, so the reset sees the new chapter,
			// round and story progress.
			MainManager.Instance.ResetGame();
		}
		if(dataFlag){
			MainManager.Instance.debugNum = 2;
		}else{
			MainManager.Instance.debugNum = 1;
		}
		if(resetFlag){
			MainManager.Instance.debugNum = 2;
		}
	}
	
	void OnEnable () {
		// OnEnable runs before Start on first activation, so mm is assigned here as well, before
		// SetInput and the advertising calls use it.
		mm = MainManager.Instance;
		mm.SetVisibilityAdvertisingIcon(false);
		mm.SetVisibilityAdvertisingBanner(false);
		resetFlag = false;
		SetInput();
	}	
}
