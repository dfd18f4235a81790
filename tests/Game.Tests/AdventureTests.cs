/*
 * Drives the adventure end to end through the menus and the warp room. Each test starts from Fresh
 * and builds an adventure with NewAdventure, then walks the player into pads and doors with
 * Match.Enter so that wr_manager.Call_Trigger and LockedDoor run. The tests assert on the
 * gamemodes object, the wr_manager fields and the active scene. Challenge tests go on past loading
 * and the countdown, then force falls, health or the relic clock and check scores and the levels
 * stored in gm.items. Several of them finish by requiring Engine.errors to be empty.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;

public class AdventureTests
{
    /// <summary>
    /// Both lookups go by object name, so they work only once a scene holding those objects is
    /// loaded; before that GameObject.Find yields null and GetComponent throws.
    /// </summary>
    static gamemodes Gm() { return GameObject.Find("gamemode_manager").GetComponent<gamemodes>(); }
    static wr_manager Room() { return GameObject.Find("warp_room_manager").GetComponent<wr_manager>(); }

    /// <summary>From a new profile: ADVENTURE, NEW GAME, ORIGINAL, solo, a character, to the warp room.</summary>
    static wr_manager NewAdventure(bool randomized = false, string seed = "", string name = "ALICE")
    {
        // Each menu number asserted after a Choose (18, 42, 19) checks the step landed where the
        // next Choose expects, so a changed menu layout fails at the step that broke.
        menu_manager m = NewProfile(name, "BOB");
        Choose(m, 1);
        Assert.Equal(18, m.menu);
        Choose(m, 4);
        Assert.Equal(42, m.menu);
        // Only the randomized path types a seed, and it then takes entry 5 instead of 4.
        if (randomized) TypeInto(m.input_single, seed);
        Choose(m, randomized ? 5 : 4);
        Assert.Equal(19, m.menu);
        Choose(m, 4);
        Confirm();
        Confirm();
        ThroughLoading();
        // Build index 16 is the warp room scene throughout these tests; Room() is only valid after
        // this check.
        Assert.Equal(16, SceneManager.GetActiveScene().buildIndex);
        return Room();
    }

    [Fact]
    public void NewGameReachesTheWarpRoomWithThePlayerAndLoadGameReadsTheSave()
    {
        Fresh();
        wr_manager w = NewAdventure();
        Assert.NotNull(w.playerObject);
        // Player 1 matches wr_manager.Start, which spawns playerPrefabs[1] and calls SetPlayer(1).
        Assert.Equal(1, w.playerObject.GetComponent<arena_crate_controller>().playerUsing);
        Assert.True(Gm().advActive);
        Assert.True(File.Exists(Saves("adventure_1.sav")));
        // The character is read before Restart so the loaded game can be compared against it.
        int character = Gm().playerChars[1];
        Assert.Empty(Engine.errors);

        // After Restart the path differs from NewAdventure at the second Choose (5 instead of 4),
        // and passing means the save restored the same character.
        menu_manager m = Restart();
        Confirm();
        Choose(m, 1);
        Choose(m, 5);
        ThroughLoading();
        Assert.Equal(16, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(character, Gm().playerChars[1]);
        Assert.NotNull(Room().playerObject);
    }

    [Fact]
    public void APadOffersItsChallengesAndConfirmLoadsTheArenaWithTheChallengeRules()
    {
        Fresh();
        wr_manager w = NewAdventure();
        gamemodes gm = Gm();
        // Without randomization, arenas is a plain copy of indexes_adventure, so pad 1 gives
        // selected_arena 1; Call_Trigger also freezes the player while the selection is open.
        Match.Enter(GameObject.Find("pad_1"), w.playerObject);
        Assert.True(w.adv_sel_active);
        Assert.Equal(1, w.selected_arena);
        Assert.False(w.playerObject.GetComponent<arena_crate_controller>().isControllable);

        // With the selection open, pause is pressed and the pause objects must stay hidden.
        Input.Press("pause1");
        Engine.Run(0.2f);
        Assert.False(w.cam.pause_objects.activeSelf);

        // On a fresh profile, Arena_ItemCheck refuses item 1, so Confirm plays errorSound and the
        // scene stays 16. Going back to item 0 starts the trophy challenge, and the rules checked
        // are what SetChallenge(0) set.
        Right();
        Assert.Equal(1, w.adv_selection);
        Confirm();
        Assert.Equal("locked", w.GetComponent<AudioSource>().clip.name);
        Assert.Equal(16, SceneManager.GetActiveScene().buildIndex);
        Left();
        Confirm();
        Assert.Equal(arena_info.indexes_adventure[1], gm.arena);
        Assert.Equal("crate", gm.gamemode);
        Assert.Equal(0, gm.advItemType);
        Assert.Equal(2, gm.score_limit);
        Assert.Equal(90, gm.time_limit);
        ThroughLoading();
        Assert.Equal(arena_info.indexes_adventure[1], SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheViscountsPadPutsTheViscountInTheBossSlotOfVISCOUNT_BOUT()
    {
        Fresh();
        // The name "Debug" opens every pad, the bosses' too.
        wr_manager w = NewAdventure(name: "Debug");
        // Scene 34 puts character 11 in the boss slots because StartChallenge sets slots 3 and 4
        // when both players use characters 10 or below; the 12 s run gives the round time to spawn
        // them.
        Match.Enter(GameObject.Find("pad_30"), w.playerObject);
        Confirm();
        ThroughLoading();
        Assert.Equal(34, SceneManager.GetActiveScene().buildIndex);
        Engine.Run(12f);
        round_manager_rave r = GameObject.Find("round_manager_rave").GetComponent<round_manager_rave>();
        Assert.Equal(11, r.playerObjects[3].GetComponent<arena_rave_controller>().Char);
        Assert.True(Engine.errors.Count == 0, Errors());
    }

    /// <summary>The given challenge (3 medal, 4 relic) of the given pad, from the warp room to GO.</summary>
    static void Challenge(int pad, int selection)
    {
        // Right(selection) steps adv_selection up from 0, which Call_Trigger resets on entry, and
        // advItemType confirms the challenge that SetChallenge recorded.
        Fresh();
        wr_manager w = NewAdventure(name: "Debug");
        Match.Enter(GameObject.Find("pad_" + pad), w.playerObject);
        Right(selection);
        Confirm();
        ThroughLoading();
        Assert.Equal(selection, Gm().advItemType);
        Match.Countdown();
    }

    static round_behaviour JungleBashMedal()
    {
        Challenge(0, 3);
        return GameObject.Find("game_manager").GetComponent<round_behaviour>();
    }

    [Fact]
    public void InTheMedalChallengeAFallenCpuComesBackOnceAndScoresOneForThePlayer()
    {
        round_behaviour r = JungleBashMedal();
        GameObject fallen = r.playerObjects[2];
        Match.Fall(fallen);
        Engine.Run(3f);
        // A destroyed object converts to false, so this passes only if slot 2 holds a live
        // replacement; four controllers and a score of 1 show one respawn.
        Assert.True(r.playerObjects[2] && r.playerObjects[2] != fallen);
        Assert.Equal(4, Object.FindObjectsOfType<arena_crate_controller>().Length);
        Assert.Equal(1, Gm().playerScore[1]);

        // The new fighter walking into player 1: both stay on the stage.
        r.playerObjects[2].transform.position = r.playerObjects[1].transform.position;
        Engine.Run(3f);
        Assert.All(Object.FindObjectsOfType<arena_crate_controller>(), f => Assert.True(f.transform.position.y < 10f));
        Assert.True(Engine.errors.Count == 0, Errors());
    }

    [Fact]
    public void InMalletMashsMedalChallengeEachFallenCpuIsGoneOnceAndScoresOne()
    {
        Challenge(13, 3);
        round_manager_mallet r = Object.FindObjectOfType<round_manager_mallet>();
        GameObject fallen = r.playerObjects[2];
        Match.Fall(fallen);
        Engine.Run(3f);
        // The fallen CPU must be destroyed, and the score must equal the number of fighters
        // missing from four, so each gone CPU counts once.
        Assert.False(fallen);
        Assert.Equal(4 - Object.FindObjectsOfType<arena_crate_controller>().Length, Gm().playerScore[1]);
        Assert.True(Engine.errors.Count == 0, Errors());
    }

    [Fact]
    public void InAPolarMedalChallengeAFallenCpuComesBackOnceAndScoresOne()
    {
        Challenge(14, 3);
        round_manager_polar r = Object.FindObjectOfType<round_manager_polar>();
        Match.Fall(r.playerObjects[2]);
        Engine.Run(3f);
        Assert.Equal(4, Object.FindObjectsOfType<arena_polar_controller>().Length);
        Assert.Equal(1, Gm().playerScore[1]);
        Assert.True(Engine.errors.Count == 0, Errors());
    }

    [Fact]
    public void AMedalChallengeEndedPastTheSecondGoalShowsTheSilverMedalAndAwardsIt()
    {
        round_behaviour r = JungleBashMedal();
        // The item must start below 3, so a 3 afterwards can only come from this run.
        Assert.True(Gm().items[0, 3] < 3);
        for (int i = 0; i < arena_info.medal_goals[3, 1]; i++)
        {
            Match.Fall(r.playerObjects[2]);
            Engine.Run(2f);
        }
        // After as many CPU falls as medal_goals[3, 1], the player's own fall ends the challenge.
        Match.Fall(r.playerObjects[1]);
        Engine.Run(4f);
        adv_item_manager items = Object.FindObjectOfType<adv_item_manager>();
        Assert.True(items.item_medal.activeInHierarchy);
        Assert.NotNull(items.item_medal.GetComponent<MeshRenderer>().material);
        Assert.Equal(3, Gm().items[0, 3]);
        // After six more seconds the run has gone back to the warp room.
        Engine.Run(6f);
        Assert.Equal(16, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Engine.errors.Count == 0, Errors());
    }

    [Fact]
    public void AJoustDessertsRelicWonBetweenItsSecondAndThirdGoalsAwardsTheGoldRelic()
    {
        Challenge(32, 4);
        // 50 s on the relic clock: inside the gold goal's 55 s, slower than the platinum goal's 45 s.
        GameObject.Find("gui_arcade_timer").GetComponent<arc_timer>().game_time = 50f;
        round_manager_dragon r = GameObject.Find("round_manager_dragon").GetComponent<round_manager_dragon>();
        // Dropping player 1's Health to 0 ends the round; the test expects won to be 1 and the
        // gold relic stored as 3.
        r.playerObjects[1].GetComponent<arena_polar_controller>().Health = 0;
        Engine.Run(4f);
        Assert.Equal(1, r.won);
        Assert.True(Object.FindObjectOfType<adv_item_manager>().item_relic_gold.activeInHierarchy);
        Assert.Equal(3, Gm().items[32, 4]);
    }

    [Fact]
    public void BackClosesTheSelectionAndAShutDoorCallsLockedDoor()
    {
        Fresh();
        wr_manager w = NewAdventure();
        Match.Enter(GameObject.Find("pad_0"), w.playerObject);
        // Back closes the selection; after the 3 s wait the player is controllable and pause
        // opens, and the second press closes it again.
        Back();
        Assert.False(w.adv_sel_active);
        Engine.Run(3f);
        Assert.True(w.playerObject.GetComponent<arena_crate_controller>().isControllable);
        Input.Press("pause1");
        Engine.Run(0.2f);
        Assert.True(w.cam.pause_objects.activeSelf);
        Input.Press("pause1");
        Engine.Run(0.2f);

        // Start copies Warps_Unlocked into isSolidDoor, so on a new profile only warp 0 is open.
        // door_1 only plays the error sound and leaves the camera alone, while door_0 is trigger
        // 6, giving mode 6 and cam_placements[5].
        Assert.False(w.doors[0].isSolidDoor);
        Assert.True(w.doors[1].isSolidDoor);
        Match.Enter(GameObject.Find("door_1"), w.playerObject);
        Assert.Equal("locked", w.GetComponent<AudioSource>().clip.name);
        Assert.NotEqual(7, w.cam.modeOverride);
        Match.Enter(GameObject.Find("door_0"), w.playerObject);
        Assert.Equal(6, w.cam.modeOverride);
        Assert.Equal(w.cam_placements[5].position, w.cam.targetOverride);
    }

    [Fact]
    public void ARandomizedSeedShufflesTheArenasButNotTheBosses()
    {
        Fresh();
        // The typed seed reaches adv_rand_seed as the number 1234.
        wr_manager w = NewAdventure(true, "1234");
        Assert.True(Gm().adv_randomized);
        Assert.Equal(1234, Gm().adv_rand_seed);
        int moved = 0;
        for (int pad = 0; pad < arena_info.indexes_adventure.Length; pad++)
        {
            Match.Enter(GameObject.Find("pad_" + pad), w.playerObject);
            int arena = Gm().arena;
            // Start's shuffle swaps two entries only when neither is a boss, so boss pads must
            // keep their arena; moved counts the non-boss pads that changed.
            if (System.Array.IndexOf(arena_info.indexes_bosses, arena_info.indexes_adventure[pad]) >= 0)
                Assert.Equal(arena_info.indexes_adventure[pad], arena);
            else if (arena != arena_info.indexes_adventure[pad]) moved++;
            Assert.Equal(System.Array.IndexOf(arena_info.indexes_adventure, arena), w.selected_arena);
            // Leaving the pad calls End_Trigger with the same pad, which closes the selection
            // before the next pad.
            Match.Exit(GameObject.Find("pad_" + pad), w.playerObject);
            Assert.False(w.adv_sel_active);
        }
        Assert.True(moved > 0);
    }

    [Fact]
    public void WinningTheTrophyAwardsItOpensTheNextItemsAndReturnsToTheWarpRoom()
    {
        Fresh();
        wr_manager w = NewAdventure();
        gamemodes gm = Gm();
        int arena = arena_info.indexes_adventure[3];
        Match.Enter(GameObject.Find("pad_3"), w.playerObject);
        Confirm();
        ThroughLoading();
        Assert.Equal(arena, SceneManager.GetActiveScene().buildIndex);

        // The first call returns false and leaves the trophy at 1; the second returns true, raises
        // it to 2 and opens items 1 and 3 at level 1.
        Assert.False(gm.DisplayScoreboard(1));
        Assert.Equal(1, gm.items[3, 0]);
        Assert.True(gm.DisplayScoreboard(1));
        Assert.Equal(2, gm.items[3, 0]);
        Assert.Equal(1, gm.items[3, 1]);
        Assert.Equal(1, gm.items[3, 3]);
        gm.QuitArena();
        ThroughLoading();
        Assert.Equal(16, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Room().playerObject);

        // Reading slot 1 back shows the trophy level reached the save file; clearing savedGames
        // keeps it from leaking into other tests.
        save_load_handling.Load_Game(1);
        Assert.Equal(2, save_load_handling.savedGames[0].Items[3, 0]);
        save_load_handling.savedGames.Clear();
    }

    [Fact]
    public void ItemGetNeverLowersAnItemAndAWarpTrophyOpensItsWarps()
    {
        Fresh();
        wr_manager w = NewAdventure();
        gamemodes gm = Gm();
        // Presetting level 4 checks that a trophy win does not lower an item, and warp 1 opens
        // after this pad's trophy.
        gm.items[9, 0] = 4;
        gm.arena = arena_info.indexes_adventure[9];
        gm.SetChallenge(0);
        Assert.True(gm.DisplayScoreboard(1));
        Assert.Equal(4, gm.items[9, 0]);
        Assert.True(gm.Warps_Unlocked[1]);
    }
}
