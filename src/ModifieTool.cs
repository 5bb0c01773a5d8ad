/*
 * Customizes the truck shown in the menu and keeps the choices in PlayerPrefs under "MyColor",
 * "myNum" and "myName", which Start reads back and reapplies, falling back to defaults when a key
 * is empty. onClikcModToolBtn picks which of three sub-panels is shown, and the public change
 * methods restyle the truck and save the value. changeColor recolors every material in
 * colorMaterial and, for six of its keys, a preview button.
 */
using UnityEngine;
using System;

public class ModifieTool : MonoBehaviour {

    string platform = Application.platform.ToString();

    private string selTool;
    private Ifunctions setui;
    private float angle;
    public Material[] colorMaterial;
    public Material teamMaterial;
    public Texture[] teamLogo;
    public GameObject[] numberPlate;
    /// <summary>
    /// Counts tool-button clicks, starting from the Inspector value; the hint circle fades out only
    /// on the click that makes it 1.
    /// </summary>
    public int num;
    public CGoogleAnalytics googleAnalytics;

    void Start()
    {
        if (!googleAnalytics) { googleAnalytics = GameObject.Find("GA").GetComponent<CGoogleAnalytics>(); }
        setui = new Ifunctions();
        // GetString gives "" for a missing key, so an empty result means nothing saved and "col1"
        // is stored first; either way changeColor applies the saved key, which also sends its
        // analytics event at every start.
        if (PlayerPrefs.GetString("MyColor").Length < 1)
        {
            PlayerPrefs.SetString("MyColor", "col1");
            changeColor(PlayerPrefs.GetString("MyColor"));
        }
        else
        {
            changeColor(PlayerPrefs.GetString("MyColor"));
        }

        // "05" is stored only when no number is; GetString never gives null, so the check below
        // always takes the first branch.
        if (PlayerPrefs.GetString("myNum").Length < 1) { PlayerPrefs.SetString("myNum", "05"); }
        if (PlayerPrefs.GetString("myNum") != null)
        {
            int outInt;
            // A failed parse leaves outInt 0; changeNumber ignores its argument and reads the
            // input field text, so the stored number is put in the field first.
            Int32.TryParse(PlayerPrefs.GetString("myNum"), out outInt);
            GameObject.Find("Canvas_MainMenu/modifieCar/noPanel/InputField").GetComponent<UnityEngine.UI.InputField>().text = PlayerPrefs.GetString("myNum");
            changeNumber(outInt);
        }
        else 
        {
            changeNumber(1);
        }

        // Needs more than one character: a saved one-character name is replaced by the default,
        // and changeName then saves the default over it.
        if (PlayerPrefs.GetString("myName").Length > 1)
        {
            GameObject.Find("Canvas_MainMenu/modifieCar/teamPanel/InputField").GetComponent<UnityEngine.UI.InputField>().text = PlayerPrefs.GetString("myName");
            changeName(PlayerPrefs.GetString("myName"));
        }
        else 
        {
            changeName("Sellanex T1");
        }

        
    }

    void Update()
    {
    }

    public void onClikcModToolBtn(string btn)
    {        
        // num rises on every call, even for an unknown btn, so a click that matches no case still
        // uses up the first-click fade.
        num++;
        switch (btn)
        {
            case "color":
                selTool = "color";
                if (num==1) { setui.fade_panel(GameObject.Find("Canvas_MainMenu/modifieCar/circle"), "fadeOut"); }
                colorPanel();
                break;
            case "no":
                selTool = "no";
                if (num == 1) { setui.fade_panel(GameObject.Find("Canvas_MainMenu/modifieCar/circle"), "fadeOut"); }
                numberPanel();
                break;

            case "team":
                selTool = "team";
                if (num == 1) { setui.fade_panel(GameObject.Find("Canvas_MainMenu/modifieCar/circle"), "fadeOut"); }
                teamPanel();
                break;
            default:
                break;
        }
    }

    void colorPanel() 
    {
        // Each panel method sets the heading, fades its own panel in and hides the other two, so
        // one sub-panel shows at a time.
        GameObject.Find("modifieCar/text/Text").GetComponent<UnityEngine.UI.Text>().text = "Select Truck Color";
        setui.fade_panel(GameObject.Find("modifieCar/colorPanel"), "fadeIn");
        setui.deactive_panel(GameObject.Find("modifieCar/teamPanel"), true);
        setui.deactive_panel(GameObject.Find("modifieCar/noPanel"), true);
    }

    void numberPanel()
    {
        googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "2_2_Modify truck", "changeNumber", 0);
        GameObject.Find("modifieCar/text/Text").GetComponent<UnityEngine.UI.Text>().text = "Enter Truck Number";
        setui.fade_panel(GameObject.Find("modifieCar/noPanel"), "fadeIn");
        setui.deactive_panel(GameObject.Find("modifieCar/teamPanel"), true);
        setui.deactive_panel(GameObject.Find("modifieCar/colorPanel"), true);
    }

    void teamPanel()
    {
        googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "2_2_Modify truck", "changeName", 0);
        GameObject.Find("modifieCar/text/Text").GetComponent<UnityEngine.UI.Text>().text = "Enter Your Name";
        setui.fade_panel(GameObject.Find("modifieCar/teamPanel"), "fadeIn");
        setui.deactive_panel(GameObject.Find("modifieCar/noPanel"), true);
        setui.deactive_panel(GameObject.Find("modifieCar/colorPanel"), true);
    }

    public void changeColor(string mycolor)
    {
        googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "2_2_Modify truck", "changecolor", 0);

        PlayerPrefs.SetString("MyColor", mycolor);
        // Looked up once before the loop; only the col1 to col6 branches use it.
        GameObject colorBtn = GameObject.Find("Canvas_MainMenu/modifieCar/colorPanel/Button_d");
        foreach (Material material in colorMaterial)
        {
            // The key check runs once per material, so every material in colorMaterial gets the
            // same color; setting color on a shared Material changes every renderer using it.
            if (mycolor == "col1")
            {
                
                material.color = ColorX.FromHex("ff0000");
                colorBtn.GetComponent<UnityEngine.UI.Image>().color = ColorX.FromHex("ff0000");
                 
            }
            else if(mycolor == "col2")
            {
                
                material.color = ColorX.FromHex("92d050");
                colorBtn.GetComponent<UnityEngine.UI.Image>().color = ColorX.FromHex("92d050");
                
            }
            else if(mycolor == "col3")
            {

                material.color = ColorX.FromHex("808080");
                colorBtn.GetComponent<UnityEngine.UI.Image>().color = ColorX.FromHex("808080");

            }
            else if (mycolor == "col4")
            {

                material.color = ColorX.FromHex("e26b0a");
                colorBtn.GetComponent<UnityEngine.UI.Image>().color = ColorX.FromHex("e26b0a");

            }
            else if (mycolor == "col5")
            {

                material.color = ColorX.FromHex("01b0f1");
                colorBtn.GetComponent<UnityEngine.UI.Image>().color = ColorX.FromHex("01b0f1");

            }
            else if (mycolor == "col6")
            {

                material.color = ColorX.FromHex("010101");
                colorBtn.GetComponent<UnityEngine.UI.Image>().color = ColorX.FromHex("010101");

            }
            else if (mycolor == "purple")
            {
                // "purple", "black" and "pink" recolor only the materials and leave Button_d as it
                // was; an unknown key changes no color but is still saved and tracked.
                material.color = ColorX.FromHex("8937e5");
                
            }
            else if (mycolor == "black")
            {
                material.color = ColorX.FromHex("000000");
            }
            else if (mycolor == "pink")
            {
                material.color = ColorX.FromHex("e45ad9");

            }
        }
    }

    public void changeTeam(string myTeam)
    {
        // Ignores myTeam and restores the saved name the same way Start does.
        if (PlayerPrefs.GetString("myName").Length > 1)
        {
            GameObject.Find("Canvas_MainMenu/modifieCar/teamPanel/InputField").GetComponent<UnityEngine.UI.InputField>().text = PlayerPrefs.GetString("myName");
            changeName(PlayerPrefs.GetString("myName"));
        }
        else
        {
            changeName("Sellanex T1");
        }
    }

    public void changeNumber(int myNumber)
    {
        // Reads the Text component under the input field, not InputField.text, and puts that
        // string on all three TruckNo labels; an empty field gives blank labels and an empty saved
        // number, which Start replaces with "05".
        string number = GameObject.Find("modifieCar/noPanel/InputField/Text").GetComponent<UnityEngine.UI.Text>().text;
        GameObject.Find("TruckNo1").GetComponent<TextMesh>().text = number;
        GameObject.Find("TruckNo2").GetComponent<TextMesh>().text = number;
        GameObject.Find("TruckNo3").GetComponent<TextMesh>().text = number;
        // Saved under "myNum", the key Start reads, so the number is restored next start.
        PlayerPrefs.SetString("myNum", number);
    }

    public void changeName(string myName)
    {
        // Saved under "myName", the key Start and changeTeam read, so the name is restored next
        // start.
        PlayerPrefs.SetString("myName", myName);
        GameObject.Find("TruckName").GetComponent<TextMesh>().text = myName;
    }

    
}
