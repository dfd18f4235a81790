/*
 * Pages through a tutorial for the current arena while isActive is set. Jump moves forward, taunt
 * moves back, and moving past the last page calls cam.Start_To_End and stops reading input.
 * GeneratePage fills the title and body from the page-indexed arrays and the arena_info tables
 * indexed by gm.arena. On page 0 only, it also decides how many pages follow.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutorial_manager: MonoBehaviour {
    /// <summary>
    /// Indexed directly by page, so page must be 0 to 2 whenever GeneratePage runs.
    /// </summary>
    private string [] page_titles = {"OBJECTIVE", "CONTROLS", "SPECIAL ITEMS"};
    private string [] page_alt_titles = {"PLOT SYNOPSIS", "RUNNING TIME", "ALSO STARRING"};
    public TextPic title;
    public Text alt_title;
    public TextPic main_text;
    public GameObject text_next;
    public GameObject text_prev;
    /// <summary>
    /// Last page index; GeneratePage can lower it to 0, and it keeps its value until page 0 is
    /// generated again.
    /// </summary>
    private int maxPage = 2;
    
    private gamemodes gm;
    public loadscreen_camera cam;
    
    public bool isActive;
    public int page;
    public bool extendTut;
	
    void Start() {
        // With no gamemode_manager in the scene, the tutorial disables itself before gm is
        // assigned.
        if (!GameObject.Find ("gamemode_manager")) {
            gameObject.SetActive(false);
            return;
        }
        gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
        
        text_next.GetComponent<Text>().text = ":x: >";
        text_prev.GetComponent<Text>().text = "< :triangle:";
    }
    public void Reset() {
        text_next.GetComponent<Text>().text = ":x: >";
        page = 0;
        isActive = false;
        text_prev.SetActive(false);
    }
    void Update() {
        if (isActive) {
            if (Input.GetButtonDown ("Jump1")) {
                gm.GetComponent<gamemodes>().Remote_MenuSound_Back();
                page++;
                if (page != 0 && page <= maxPage) {
                    text_prev.SetActive(true);
                }
                if (page == maxPage) {
                    text_next.GetComponent<TextPic>().text = ":x: EXIT";
                }
                // A press on the last page pushes page one past maxPage and exits instead of
                // generating a page; with maxPage 2, page 3 would fall outside the title arrays.
                if (page > maxPage) {
                    gm.GetComponent<gamemodes>().Remote_MenuSound();
                    cam.Start_To_End();
                    isActive = false;
                }
                else {
                    GeneratePage();
                }
            }
            else if (Input.GetButtonDown ("taunt1") && page > 0) {
                gm.GetComponent<gamemodes>().Remote_MenuSound_Back();
                // The EXIT label is restored before page drops below maxPage.
                if (page == maxPage) {
                    text_next.GetComponent<Text>().text = ":x: >";
                }
                page--;
                GeneratePage();
                if (page == 0) {
                    text_prev.SetActive(false);
                }
            }
        }
    }
    
    public void GeneratePage() {
        if (!gm) {
            gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
        }
        
        main_text.ResetIcons();
        title.ResetIcons();
        
        title.text = page_titles[page];
        alt_title.text = page_alt_titles[page];
        
        if (page == 0) {
            // If gm.advActive is false or gm.advItemType is 0, the general objective is shown.
            // Types 1 to 4 each pick their own table and title, and any other type leaves
            // main_text unchanged.
            if (!gm.advActive || gm.advItemType == 0) {
                main_text.text = arena_info.Objective_General[gm.arena];
                
                if (gm.advActive) {
                    title.text = ":trophy: TROPHY BATTLE :trophy:";
                }
            }
            else if (gm.advItemType == 1) {
                main_text.text = arena_info.Objective_Gem[gm.arena];
                
                title.text = ":gem: GEM CLASH :gem:";    
            }
            else if (gm.advItemType == 2) {
                main_text.text = arena_info.Objective_Crystal[gm.arena];
                
                title.text = ":crystal: CRYSTAL ENCORE :crystal:";
            }
            else if (gm.advItemType == 3) {
                main_text.text = arena_info.Objective_Medal[gm.arena];
                
                if (gm.gamemode == "ring" || gm.gamemode == "mallet" || gm.gamemode == "pogo") {
                    title.text = ":medal: MEDAL SCORE RUN :medal:";
                }
                else {
                    title.text = ":medal: MEDAL SURVIVAL :medal:";
                }
            }
            else if (gm.advItemType == 4){
                main_text.text = arena_info.Objective_Relic[gm.arena];
                
                title.text = ":relic: RELIC TIME TRIAL :relic:";
            }
            // An item type above 0, or one of the listed arenas, makes page 0 the only page unless
            // extendTut is set. For example, advItemType 2 with extendTut false gives maxPage 0,
            // so one jump press exits.
            if (gm.advItemType > 0) {
                if (!extendTut) {
                    maxPage = 0;
                    text_next.GetComponent<TextPic>().text = ":x: EXIT";
                }
                else {
                    maxPage = 2;
                }
            }
            else if (gm.arena == 11 || gm.arena == 22 || gm.arena == 45 || gm.arena == 12 || gm.arena == 34 || gm.arena == 51) {
                if (!extendTut) {
                    maxPage = 0;
                    text_next.GetComponent<TextPic>().text = ":x: EXIT";
                }
                else {
                    maxPage = 2;
                }
            }
            else {
                maxPage = 2;
            }
        }
        else if (page == 1) {
            // Pages 1 and 2 only replace the body; their titles come from the arrays set above.
            main_text.text = arena_info.Text_Controls[gm.arena];
        }
        else if (page == 2) {
            main_text.text = arena_info.Text_Items[gm.arena];
        }
    }
}
