/*
 * Builds a vertical list of achievement tiles inside this object's RectTransform.
 * GetAcheivementList sizes the container to hold every row and then, for each index, clones
 * itemPrefab, gives it the sprite img[i], lets checkAch tint it green when the saved progress
 * meets that achievement, and places it by its offsets. destroyAchList removes every child, so
 * calling it before a rebuild stops new tiles from piling onto old ones.
 */
using UnityEngine;

public class AcheivementList : MonoBehaviour {
	
	public GameObject itemPrefab;
	public Sprite[] img;
	public int itemCount=10;
	private int columnCount = 1;
	
	public void  GetAcheivementList(){
		RectTransform rowRectTransform = itemPrefab.GetComponent<RectTransform> ();
		RectTransform containerRectTransform = gameObject.GetComponent<RectTransform> ();
		
		// Each tile fills one column's width, and its height scales by the same ratio to keep the
		// prefab's aspect: a 400-wide container and a 200x50 prefab give a ratio of 2, so each
		// tile is 400x100.
		float width = containerRectTransform.rect.width / columnCount;
		float ratio = width / rowRectTransform.rect.width;
		float height = rowRectTransform.rect.height * ratio;
		// This rounds the division up, so 10 items in 3 columns need 4 rows; here columnCount is
		// 1, so there is one row per item.
		int rowCount = itemCount / columnCount;
		if (itemCount % columnCount > 0) {
			rowCount += 1;
		}
		
		float scrollHeight = height * rowCount;
		// The bottom and top offsets are set to minus and plus half the total, so the container is
		// scrollHeight taller than its anchor span and centred on it.
		containerRectTransform.offsetMin = new Vector2 (containerRectTransform.offsetMin.x, -scrollHeight / 2);
		containerRectTransform.offsetMax = new Vector2(containerRectTransform.offsetMax.x, scrollHeight / 2);
		
		int j = 0;
		for (int i = 0; i < itemCount; i++) {
			// j is a 1-based row number, raised on the first item of each row.
			if(i%columnCount == 0){
				j++;
			}
			
			GameObject newItem = Instantiate(itemPrefab) as GameObject;
			newItem.name = gameObject.name + " item at (" + i + "," + j + ")";
			newItem.transform.parent = gameObject.transform;
			// Child 1 of the prefab shows the icon, so the order of img must match the indices
			// that checkAch tests.
			newItem.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().overrideSprite=img[i];
			checkAch(i,newItem);
			RectTransform rectTransform = newItem.GetComponent<RectTransform> ();
			
			float x = -containerRectTransform.rect.width / 2 + width * (i % columnCount);
			// The tile's bottom edge sits j rows below the top edge: with a container 1000 high
			// and rows 100 high, row 1 spans 400 to 500.
			float y = containerRectTransform.rect.height / 2 - height * j;
			rectTransform.offsetMin = new Vector2(x, y);
			
			// offsetMax is offsetMin plus the tile size, which fixes the tile at exactly width by
			// height.
			x = rectTransform.offsetMin.x + width;
			y = rectTransform.offsetMin.y + height;
			rectTransform.offsetMax = new Vector2(x, y);
			
			GameObject.Find("container_Ach").transform.localPosition=new Vector2(0,0);
		}
	}

	public void destroyAchList(){
	foreach(Transform child in transform)
		Destroy(child.gameObject);		
}
	void Update () {
	
	}

	/// <summary>
	/// Indices 0, 1 and 2 are tinted at a top speed of 100, 120 and 130 or more, the tiers that
	/// AchievementUnlock uses.
	/// </summary>
	public void  checkAch(float num,GameObject obj){
		if( PlayerPrefs.GetInt("Top Speed") >= 100 && num==0f){
			obj.GetComponent<UnityEngine.UI.Image>().color = Color.green;
		}
		if( PlayerPrefs.GetInt("Top Speed") >= 120 && num==1f){
			obj.GetComponent<UnityEngine.UI.Image>().color = Color.green;
		}
		if( PlayerPrefs.GetInt("Top Speed") >= 130 && num==2f){
			obj.GetComponent<UnityEngine.UI.Image>().color = Color.green;
		}
		// Indices 3 to 8 need a string flag equal to "true", or an integer counter at 25 or 7200
		// or more. A missing key reads as 0 or an empty string, so the tile stays untinted.
		if( PlayerPrefs.GetString("Hat Trick")=="true"  && num==3f){
			obj.GetComponent<UnityEngine.UI.Image>().color = Color.green;
		}
		if( PlayerPrefs.GetString("Perfect Start")=="true"  && num==4f){
			obj.GetComponent<UnityEngine.UI.Image>().color = Color.green;
		}
		if( PlayerPrefs.GetString("Domination")=="true"  && num==5f){
			obj.GetComponent<UnityEngine.UI.Image>().color = Color.green;
		}
		if( PlayerPrefs.GetInt("Pro") >= 25 && num==6f){
			obj.GetComponent<UnityEngine.UI.Image>().color = Color.green;
		}
		if( PlayerPrefs.GetInt("Clocked In") >= 7200 && num==7f){
			obj.GetComponent<UnityEngine.UI.Image>().color = Color.green;
		}
		if( PlayerPrefs.GetString("Clean Race")=="true" && num==8f){
			obj.GetComponent<UnityEngine.UI.Image>().color = Color.green;
		}

	}

}
