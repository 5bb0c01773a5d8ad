using UnityEngine;

/// <summary>
/// Lays items out as a vertical column, then turns the container 90 degrees about Z so the list
/// runs horizontally.
/// </summary>
public class HoriScrollableList : MonoBehaviour {
	
	public GameObject itemPrefab;
	
	public int itemCount = 10;
	
	public int columnCount = 1;
	
	void Start () {
		
		RectTransform rowRectTransform = itemPrefab.GetComponent<RectTransform> ();
		RectTransform containerRectTransform = gameObject.GetComponent<RectTransform> ();
		
		// calculate the width and height of each child item.
		float width = containerRectTransform.rect.width / columnCount;
		float ratio = width / rowRectTransform.rect.width;
		float height = rowRectTransform.rect.height * ratio;
		int rowCount = itemCount / columnCount;
		if (itemCount % columnCount > 0) {
				rowCount += 1;
		}
		
		// adjust the height of the container so that it will just barely fit all its children
		float scrollHeight = height * rowCount;
		containerRectTransform.offsetMin = new Vector2 (containerRectTransform.offsetMin.x, -scrollHeight / 2);
		containerRectTransform.offsetMax = new Vector2 (containerRectTransform.offsetMax.x, scrollHeight / 2);
		
		// The rotation leaves the local rect unchanged, so the positions below are still computed
		// as a vertical list.
		containerRectTransform.transform.Rotate (0f, 0f, 90f);
		int j = 0;
		for (int i = 0; i < itemCount; i++) {
			// this is used instead of a double for loop because itemCount may not fit perfectly into the rows/columns
			if (i % columnCount == 0) {
				j++;
			}
			
			// create a new item, name it, and set the parent 
			GameObject newItem = Instantiate(itemPrefab) as GameObject;
			newItem.name = gameObject.name + " item at (" + i + "," + j + ")";
			newItem.transform.parent = gameObject.transform;
			
			RectTransform rectTransform = newItem.GetComponent<RectTransform> ();
			
			// move and size the new item
			float x = -containerRectTransform.rect.width / 2 + width * (i % columnCount);
			// j is a 1-based row number, so the first item ends one row height below the top.
			float y = containerRectTransform.rect.height / 2 - height * j;
			rectTransform.offsetMin = new Vector2(x, y);
			
			x = rectTransform.offsetMin.x + width;
			y = rectTransform.offsetMin.y + height;
			rectTransform.offsetMax = new Vector2(x, y);
			
			// Runs on every pass and moves AchCon to (0, -110).
			GameObject.Find ("AchCon").transform.localPosition = new Vector2 (0, -110);
		}
		
		// Puts back the bottom edge after the children are placed; the top edge keeps its earlier
		// value.
		containerRectTransform.offsetMin = new Vector2 (containerRectTransform.offsetMin.x, -scrollHeight / 2);
	}
}
