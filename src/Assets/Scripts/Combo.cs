/*
 * Shows a combo count as up to three digit images on child objects, then floats them upward and
 * hides them after about one second; Init must run before SetStart, which reads the digit lists
 * Init fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class Combo : MonoBehaviour {

    // *** プロパティ ***
    float time;
    GameObject[] cNumObjList;
    Image[] cNumImageList;
    string state = "none";

	// *** メソッド ***
    public void Init()
    {
        cNumObjList = new GameObject[] { transform.FindChild("Cnum0").gameObject, transform.FindChild("Cnum1").gameObject, transform.FindChild("Cnum2").gameObject };
        cNumImageList = new Image[] { transform.FindChild("Cnum0").GetComponent<Image>(), transform.FindChild("Cnum1").GetComponent<Image>(), transform.FindChild("Cnum2").GetComponent<Image>() };
    }

	// ---------
	// *** ゲームループ ***
	// ---------
	// フレーム毎のUpdate処理
	void Update () {
        if (state == "move")
        {
            transform.localPosition += new Vector3(0, 2f * Time.deltaTime * 60);
            if (time >= 1f)
            {
                gameObject.SetActive(false);
                state = "none";
            }
            time += Time.deltaTime;
        }
	}

    public void SetStart(int combo)
    {
        state = "move";
        time = 0f;

        bool judge = false;
        // Padding to three characters gives one digit per pass; judge stays true after the first
        // non-zero digit, so leading zeros hide and inner zeros show, and a combo of 1 hides all.
        // Example: 42 becomes "042", hiding slot 0.
        string comboStr = combo.ToString().PadLeft(3, '0');
        for (int i = 0; i < 3; i++)
        {
            string numStr = comboStr.Substring(i, 1);
            if (numStr != "0")
            {
                judge = true;
            }
            if (combo == 1)
            {
                judge = false;
            }
            if (judge != cNumObjList[i].activeSelf)
            {
                cNumObjList[i].SetActive(judge);
            }
            if (judge)
            {
                cNumImageList[i].sprite = ResourceSprite.Instance.comboNumList[int.Parse(numStr)];
                // Visible digits start at x 60 in 55-unit steps: for 42 the length is 2, so slot 1
                // sits at 60 and slot 2 at 115.
                cNumObjList[i].transform.localPosition = new Vector3(55 * (combo.ToString().Length - 3 + i) + 60, 0);
            }
        }
    }
}
