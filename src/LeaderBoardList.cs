using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardList : MonoBehaviour {
	public GameObject itemPrefab;

	private int itemCount = 10;
	private int columnCount = 1;
	public leaderBoard lbScript;
	// Use this for initialization
	void Start () {
		if(!lbScript)
			lbScript = GameObject.Find("Canvas_LB").GetComponent<leaderBoard>();
	}


	public void GetLBList() 
	{
		Debug.Log(">>>> ITEM COUNT"+itemCount);
		itemCount = lbScript.leaderBoard_name.Count;
		RectTransform rowRectTransform = itemPrefab.GetComponent<RectTransform>();
		RectTransform containerRectTransform = gameObject.GetComponent<RectTransform>();

		//calculate the width and height of each child item.
		float width = containerRectTransform.rect.width / columnCount;
		// Scales the prefab's height by the same factor as its width, keeping its aspect.
		float ratio = width / rowRectTransform.rect.width;
		float height = rowRectTransform.rect.height * ratio;
		int rowCount = itemCount / columnCount;
		if (itemCount % columnCount > 0)
			rowCount++;

		//adjust the height of the container so that it will just barely fit all its children
		float scrollHeight = height * rowCount;
		// Offsets mirror each other, so the container's height becomes scrollHeight around its
		// anchor. Example: a 50-high row at ratio 2 gives height 100; 7 rows give offsets -350 and
		// 350.
		containerRectTransform.offsetMin = new Vector2(containerRectTransform.offsetMin.x, -scrollHeight / 2);
		containerRectTransform.offsetMax = new Vector2(containerRectTransform.offsetMax.x, scrollHeight / 2);
		int j = 0;
		for (int i = 0; i < itemCount; i++) {

			// j is 1-based for the first row, so row i's bottom edge sits j row-heights below the
			// top.
			if (i % columnCount == 0)
				j++;

			GameObject listRow = Instantiate (itemPrefab) as GameObject;

			listRow.name = gameObject.name + " item at (" + i + "," + j + ")";
			listRow.transform.parent = gameObject.transform;
			// The prefab's children 1 to 5 must carry Text. The score lists must have at least as
			// many entries as the name list.
			listRow.transform.GetChild (1).GetComponent<Text>().text = (i+1).ToString();
			listRow.transform.GetChild (2).GetComponent<Text>().text = lbScript.leaderBoard_name [i];
			listRow.transform.GetChild (3).GetComponent<Text>().text = lbScript.leaderBoard_level1_score [i];
			listRow.transform.GetChild (4).GetComponent<Text>().text = lbScript.leaderBoard_level2_score [i];
			listRow.transform.GetChild (5).GetComponent<Text>().text = lbScript.leaderBoard_total_score [i];

			//adjust the min and max position in the container for the item so that they fit appropriately
			RectTransform rectTransform = listRow.GetComponent<RectTransform>();

			float x = -containerRectTransform.rect.width / 2 + width * (i % columnCount);
			float y = containerRectTransform.rect.height / 2 - height * j;
			rectTransform.offsetMin = new Vector2(x, y);
			x = rectTransform.offsetMin.x + width;
			y = rectTransform.offsetMin.y + height;
			rectTransform.offsetMax = new Vector2(x, y);
			GameObject.Find("container_lb").transform.localPosition= new Vector2(0,-50);
		}

	}

	public void destroyLBList()
	{
		Debug.Log("Destroy");
		// All four lists are cleared, so the next open shows only the new reply's rows.
		lbScript.leaderBoard_name.Clear();
		lbScript.leaderBoard_level1_score.Clear();
		lbScript.leaderBoard_level2_score.Clear();
		lbScript.leaderBoard_total_score.Clear();
		foreach (Transform child in transform)
			Destroy(child.gameObject);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
