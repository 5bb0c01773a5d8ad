/*
 * Builds a grid of itemCount copies of itemPrefab inside this RectTransform once at Start: items
 * take an equal share of the width with the prefab's aspect ratio kept, the container is resized
 * to rowCount item heights, and each copy's second child Text shows its index.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[AddComponentMenu("UI/ScrollableList")]

public class ScrollableList : MonoBehaviour {
    public GameObject itemPrefab;
    public int itemCount = 10;
    public int columnCount = 1;
	void Start () {
        RectTransform rowRectTransform = itemPrefab.GetComponent<RectTransform>();
        RectTransform containerRectTransform = gameObject.GetComponent<RectTransform>();

        //calculate the width and height of each child item.
        float item_width = containerRectTransform.rect.width / columnCount;
        // E.g. a container 400 wide with 2 columns gives item_width 200; a 100 by 50 prefab gives
        // ratio 2 and item_height 100.
        float ratio = item_width / rowRectTransform.rect.width;
        float item_height = rowRectTransform.rect.height * ratio;

        //adjust the height of the container so that it will just barely fit all its children
        int rowCount = itemCount / columnCount; 
        // 10 items in 3 columns give 3 full rows plus 1 for the remainder, so 4.
        if ((itemCount%columnCount)>0) {rowCount++;}
        float scrollHeight = item_height * rowCount;
        containerRectTransform.offsetMin = new Vector2(containerRectTransform.offsetMin.x, -scrollHeight/2);
        containerRectTransform.offsetMax = new Vector2(containerRectTransform.offsetMax.x, scrollHeight/2);
        int j = 0;
        for (int i=0; i< itemCount; ++i){
            //this is used instead of a double for loop because itemCount may not fit perfectly into the rows/column combination
            if ((i % columnCount) == 0){j++;}
            
            GameObject newItem = Instantiate(itemPrefab) as GameObject;
            newItem.name = gameObject.name + " item at (" + i + "," + j + ")";
            
            if (newItem.transform.GetChild(1).GetComponent<Text>())
            {
                newItem.transform.GetChild(1).GetComponent<Text>().text = i.ToString();  
            }
            
            newItem.transform.parent = gameObject.transform;
            RectTransform rectTransform = newItem.GetComponent<RectTransform>(); 

            float x = -containerRectTransform.rect.width / 2 + item_width * (i%columnCount);
            // j is 1 on the first row, so offsetMin sits one row below the top edge and offsetMax
            // adds item_height back; row 1 spans from height/2 - item_height up to height/2.
            float y =  containerRectTransform.rect.height / 2 - item_height * (j);
            rectTransform.offsetMin = new Vector2(x,y);
            x = rectTransform.offsetMin.x+item_width;
            y = rectTransform.offsetMin.y + item_height;
            rectTransform.offsetMax = new Vector2(x,y);
                      
            GameObject.Find("container").transform.localPosition = new Vector2(0, -containerRectTransform.rect.width / 2);

        }
        
    }
}
