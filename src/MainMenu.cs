/*
 * Runs the main menu of a racing game and carries the player from the menu through track choice
 * and truck customization into a scene load. Button handlers switch panels through an Ifunctions
 * helper, often in coroutines that wait before fading so one panel leaves before the next appears.
 * onTab records which step is showing, so backBtn, also called when Escape is released, undoes one
 * step per press. TrackSelected stores myLevel, startMyRace loads that scene with activation held,
 * and Update with jumpToLevel releases it after a delay.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using UnityEngine.SocialPlatforms;

public class MainMenu : MonoBehaviour {

    Ifunctions setui;
    string platform = Application.platform.ToString();
    /// <summary>
    /// Holds "SelectTrack", "ModifieTruck" or empty; it starts null, so backBtn does nothing until
    /// getSelectTrack sets it.
    /// </summary>
    string onTab;

    public AcheivementList AchList;
    public getAcheivement getAch;
    public leaderBoard lbScript;
    public LeaderBoardList lbListScript;

    private string myLevel;
    public AudioClip StartSnd;
    public CGoogleAnalytics googleAnalytics;

    void Start()
    {
        // Inspector references win; otherwise the component is taken from the scene object named
        // "GA", so that object has to be in the scene when Start runs or GetComponent is called on
        // null.
        if (!googleAnalytics) { googleAnalytics = GameObject.Find("GA").GetComponent<CGoogleAnalytics>(); }
        audio.Play();
        
        setui = new Ifunctions();
        // Sub-panels start hidden so only the main menu panel shows; later handlers bring them
        // back one at a time.
        setui.deactive_panel(GameObject.Find("selectTrack"), true);
        setui.deactive_panel(GameObject.Find("modifieCar"), true);
        setui.deactive_panel(GameObject.Find("Panel/backMenuBtn"), true);
        setui.deactive_panel(GameObject.Find("Canvas_Ach"), true);
        if (!AchList) { }
        if (!lbScript) { lbScript = GameObject.Find("Canvas_LB").GetComponent<leaderBoard>(); }
        if (!lbListScript) { lbListScript = GameObject.Find("container_lb").GetComponent<LeaderBoardList>(); }
        if (!getAch) { getAch = GameObject.Find("MainMenu").GetComponent<getAcheivement>(); }
        
    }

    
    public void onLeaderBoard()
    {
        googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "3_LeaderBoard", "startLB", 0);
        lbScript.onClickLB();
        
    }

    public void onAcheivement()
    {
        getAch.onClickAch();
    }

    /// <summary>
    /// Waits 0.5 s, fades the menu panel out, then after another 0.8 s shows the achievements
    /// canvas, so the switch takes 1.3 s in all.
    /// </summary>
    IEnumerator getAchievementsCanvas()
    {
        yield return new WaitForSeconds(.5f);
        setui.fade_panel(GameObject.Find("MainMenuPanel"), "fadeOut");
        yield return new WaitForSeconds(.8f);
        setui.active_panel(GameObject.Find("Canvas_Ach"), true);
        setui.fade_panel(GameObject.Find("Canvas_MainMenu"), "fadeOut");
    }

    public void onSingleRace()
    {
        // The three other menu buttons go to alpha0 at once while the coroutine fades the whole
        // panel; StartCoroutine runs getSelectTrack up to its first yield right away, so onTab is
        // already "SelectTrack" when this method returns.
        setui.deactive_panel(GameObject.Find("MainMenuPanel"), false);
        setui.fade_panel(GameObject.Find("MainMenuPanel/Achievements"), "alpha0");
        setui.fade_panel(GameObject.Find("MainMenuPanel/Leaderboard"), "alpha0");
        setui.fade_panel(GameObject.Find("MainMenuPanel/help"), "alpha0");
        StartCoroutine(getSelectTrack());

        googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "2_0_single Race", "startSingleRace", 0);
    }

    IEnumerator getSelectTrack()
    {
        onTab = "SelectTrack";
        yield return new WaitForSeconds(.5f);
        setui.fade_panel(GameObject.Find("MainMenuPanel"), "fadeOut");
        yield return new WaitForSeconds(.8f);
        setui.fade_panel(GameObject.Find("Panel/backMenuBtn"), "fadeIn");
        setui.active_panel(GameObject.Find("selectTrack"), false);
        GameObject.Find("selectTrack").GetComponent<Animation>().Play();
    }

    public void TrackSelected(string level)
    {
        // myLevel keeps the scene name for startMyRace, and the truck glides to (13, -15, 55)
        // while the customization panel fades in; any name other than "level1" is reported as the
        // dirt track.
        myLevel = level;
        onTab = "ModifieTruck";
        setui.fade_panel(GameObject.Find("selectTrack"), "alpha0");

        GameObject.Find("truck").GetComponent<MoveTruck>().moveToPos(new Vector3(13, -15, 55));
        setui.fade_panel(GameObject.Find("modifieCar"), "fadeIn");

        if (level == "level1")
        {
            googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "2_1_Race track", "selectLevel1", 0);
        }
        else
        {
            googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "2_1_Dirt track", "selectLevel2", 0);
        }
    }

    public void getLogin()
    {
        Debug.Log(">>>>>>>>>>>><<<<<<<<<<<<<");
        setui.active_panel(GameObject.Find("Canvas_Login"), true);
        setui.deactive_panel(GameObject.Find("Canvas_MainMenu"), false);
        setui.deactive_panel(GameObject.Find("Canvas_Login/login/loading"), true);
    }

    public void getLogOut()
    {
        Debug.Log(">>>>>>>>>>>><<<<<<<<<<<<<");
        // ExternalCall invokes a JavaScript function in the page hosting the player; DeleteAll
        // then wipes every saved preference, including the color, number and name ModifieTool
        // reads in Start.
        Application.ExternalCall("show_fb");
        Application.ExternalCall("sendtoga", "MainMenu " + platform, "on  Login out", "");
        PlayerPrefs.DeleteAll();        
        
        setui.active_panel(GameObject.Find("Canvas_Login"), true);
        setui.active_panel(GameObject.Find("Canvas_Login/login/LoginBtn"), true);
        setui.deactive_panel(GameObject.Find("Canvas_MainMenu"), false);
        setui.deactive_panel(GameObject.Find("Canvas_Login/login/loading"), true);
        setui.deactive_panel(GameObject.Find("Canvas_Login/login/form"), true);
    }


    public void backBtn()
    {
        // The two checks are separate ifs and their order matters: from "ModifieTruck" the first
        // is skipped and the second sets "SelectTrack", so one press goes back one step; swapped,
        // a single press from customization would run both and return to the menu.
        if (onTab == "SelectTrack")
        {
            onTab = "";
            setui.deactive_panel(GameObject.Find("Panel/backMenuBtn"), false);
            setui.fade_panel(GameObject.Find("Panel/backMenuBtn"), "fadeOut");
            setui.deactive_panel(GameObject.Find("selectTrack"), false);
            setui.fade_panel(GameObject.Find("selectTrack"), "alpha0");
            StartCoroutine(backToMenu());

            googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "2_0_single Race", "backSingleRace", 0);
        }

        if (onTab == "ModifieTruck") 
        {
            onTab = "SelectTrack";
            // Sends the truck back to (13, -85, 42), the same point startMyRace uses.
            GameObject.Find("truck").GetComponent<MoveTruck>().moveToPos(new Vector3(13, -85, 42));
            setui.fade_panel(GameObject.Find("selectTrack"), "alpha1");
            setui.fade_panel(GameObject.Find("modifieCar"), "fadeOut");
        }
    }

    IEnumerator backToMenu()
    {
        // Shared by the return paths: the four menu buttons are re-enabled at once, then after 1 s
        // the whole panel fades back in.
        setui.active_panel(GameObject.Find("MainMenuPanel/SingleRace"), true);
        setui.active_panel(GameObject.Find("MainMenuPanel/Achievements"), true);
        setui.active_panel(GameObject.Find("MainMenuPanel/Leaderboard"), true);
        setui.active_panel(GameObject.Find("MainMenuPanel/help"), true);
        yield return new WaitForSeconds(1f);
        setui.fade_panel(GameObject.Find("MainMenuPanel"), "fadeIn");
    }

    public void onAchBack()
    {
        setui.deactive_panel(GameObject.Find("Canvas_Ach"), false);
        setui.active_panel(GameObject.Find("Canvas_MainMenu"), true);
        setui.fade_panel(GameObject.Find("Canvas_Ach"), "fadeOut");
        StartCoroutine(backToMenu());
        googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "1_Acheivement", "backAch", 0);
    }

    public void onLbBack()
    {
        Debug.Log("ONLB BACK");
        setui.deactive_panel(GameObject.Find("Canvas_LB"), false);
        setui.active_panel(GameObject.Find("Canvas_MainMenu"), true);
        setui.fade_panel(GameObject.Find("Canvas_LB"), "fadeOut");
        lbListScript.destroyLBList();
        StartCoroutine(backToMenu());

        googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "3_LeaderBoard", "backLB", 0);
    }

    public void startMyRace()
    {
        // A load already under way is kept; a second press starts no other.
        if (operation != null) { return; }
        audio.PlayOneShot(StartSnd);
        googleAnalytics.analytics.TrackEvent("MainMenu " + platform, "2_2_Modify truck", "startRace", 0);
        // Both branches differ only in the scene name; with no track chosen myLevel is null and
        // "level2" is loaded.
        if (myLevel == "level1")
        {
            GameObject.Find("truck").GetComponent<MoveTruck>().moveToPos(new Vector3(13, -85, 42));
            setui.fade_panel(GameObject.Find("Canvas_MainMenu/loadingLevel"), "fadeIn");
            StartCoroutine(load("level1"));
            
            
            
        }
        else 
        {
            GameObject.Find("truck").GetComponent<MoveTruck>().moveToPos(new Vector3(13, -85, 42));
            setui.fade_panel(GameObject.Find("Canvas_MainMenu/loadingLevel"), "fadeIn");
            StartCoroutine(load("level2"));
        }
    }

    private AsyncOperation async;

    IEnumerator load(string levelName)
    {
        if (levelName == "level1") { googleAnalytics.analytics.TrackEvent("Loader " + platform, "Level1_RaceTrack", "startLoading", 0); }
        else { googleAnalytics.analytics.TrackEvent("Loader " + platform, "level2_DirtTrack", "startLoading", 0); }
            operation = Application.LoadLevelAsync(levelName);
            // Activation is held so the scene loads in the background while the loading text stays
            // up; jumpToLevel releases it.
            operation.allowSceneActivation = false;
            // Unity holds progress at 0.9 while allowSceneActivation is false and isDone stays
            // false, so the loop ends once progress reaches 0.8 or more, e.g. at 0.9; yielding a
            // bool waits one frame.
            while (!operation.isDone && operation.progress < 0.8f)
            {
                yield return operation.isDone;
                Debug.Log("loading progress: " + operation.progress);

            }
            // Update starts jumpToLevel only when loadsDone is exactly 1; startMyRace starts one
            // load a scene, so loadsDone reaches 1 once.
            loadsDone++;
            done = true;
            Debug.Log("load done");
        
        
    }

    private int loadsDone = 0;

    void Update()
    {   
        // Polled once a frame, so each key-up is handled once.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            backBtn();
        }
        if (done && loadsDone == 1)
        {
            // Cleared at once so jumpToLevel starts a single time.
            done = false;
            GameObject.Find("Canvas_MainMenu/loadingLevel/Text").GetComponent<Animation>().Play();
            StartCoroutine(jumpToLevel());
        }
    }

    AsyncOperation operation;
    bool done = false;
    public int counter;
    IEnumerator jumpToLevel()
    {
        // Waits 10 s of scaled game time after the loading text animation starts, then lets the
        // held scene activate; the analytics branch follows myLevel just as load's choice of scene
        // does.
        yield return new WaitForSeconds(10.0f);
        operation.allowSceneActivation = true;
        if (myLevel == "level1")
        {
            googleAnalytics.analytics.TrackEvent("Loader " + platform, "Level1_RaceTrack", "doneLoading", 0);
        }
        else
        {
            googleAnalytics.analytics.TrackEvent("Loader " + platform, "level2_DirtTrack", "doneLoading", 0);
        }
    }

    public void helpPanel()
    {
        setui.fade_panel(GameObject.Find("Canvas_MainMenu/MainMenuPanel/HelpPanel"), "fadeIn");
    }
    public void helpBack()
    {
        setui.fade_panel(GameObject.Find("Canvas_MainMenu/MainMenuPanel/HelpPanel"), "fadeOut");
    }
}
