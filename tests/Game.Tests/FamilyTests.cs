/*
 * Starts the family arena modes straight from Match.Start with a build index and gamemode name,
 * then runs the countdown. Each test forces hits by placing objects or fighters and stepping
 * engine time, then checks Health, the winner in won and the on-screen text. won holds the winning
 * player's number, and it is 6 in the two tests where the human side is out. The royale arena
 * holds 100 fighters, with the human in slot 0 rather than 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FamilyTests
{
    /// <summary>Player p runs into each of its balloons that stands in the arena.</summary>
    static void PopBalloons(GameObject player, int p)
    {
        // Objects tagged wumpa that have no wumpa_pickup are passed over, and only balloons whose
        // playerLoon is p count. The player is placed on each one and given two frames for the
        // touch.
        foreach (GameObject b in GameObject.FindGameObjectsWithTag("wumpa"))
            if (b.GetComponent<wumpa_pickup>() && b.GetComponent<wumpa_pickup>().playerLoon == p)
            {
                player.transform.position = b.transform.position;
                Engine.Frames(2);
            }
    }

    [Fact]
    public void RingDingPoppingTheBalloonsBringsHealthToZeroAndWins()
    {
        gamemodes gm = Match.Start(14, "ring", humans: 4);
        round_manager_ring r = GameObject.Find("round_manager_ring").GetComponent<round_manager_ring>();
        Match.Countdown();
        arena_crate_controller f = r.playerObjects[2].GetComponent<arena_crate_controller>();
        // With four humans, player 2 is the fighter tested, and it must have isDing set.
        Assert.True(f.isDing);
        float start = f.Health;
        // Up to 200 passes each pop every standing balloon of player 2 and then wait half a
        // second, until Health reaches 0. Health must end at exactly 0, one second later player 2
        // has won, and four seconds after that player 2 has scored one point.
        for (int i = 0; i < 200 && f.Health > 0; i++)
        {
            PopBalloons(r.playerObjects[2], 2);
            Engine.Run(0.5f);
        }
        Assert.True(f.Health < start);
        Assert.Equal(0f, f.Health);
        Engine.Run(1f);
        Assert.Equal(2, r.won);
        Engine.Run(4f);
        Assert.Equal(1, gm.playerScore[2]);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    /// <summary>A mush target standing where the fighter's mallet comes down.</summary>
    static void MushInFrontOf(GameObject fighter)
    {
        Engine.Build(() =>
        {
            GameObject mush = Build.Obj("mush", null, typeof(SphereCollider), typeof(MeshRenderer), typeof(AudioSource));
            mush.tag = "wumpa";
            // The mush is placed 4 units along the fighter's forward inside Engine.Build and is
            // tagged wumpa like the balloons.
            mush.transform.position = fighter.transform.position + fighter.transform.forward * 4f;
            Arenas.Art(mush.AddComponent<mush_object>());
        });
    }

    /// <summary>
    /// Holds attack1 for 0.4 seconds, then releases it and waits 0.6 seconds, one second in all,
    /// for the mallet to come down and the hit to count.
    /// </summary>
    static void Slam()
    {
        Input.Hold("attack1", true);
        Engine.Run(0.4f);
        Input.Hold("attack1", false);
        Engine.Run(0.6f);
    }

    [Fact]
    public void MalletMashHitsCountHealthDownAndZeroWins()
    {
        gamemodes gm = Match.Start(15, "mallet");
        round_manager_mallet r = GameObject.Find("round_manager_mallet").GetComponent<round_manager_mallet>();
        Match.Countdown();
        GameObject p1 = r.playerObjects[1];
        arena_crate_controller f = p1.GetComponent<arena_crate_controller>();
        Assert.True(f.isMash);
        float start = f.Health;
        MushInFrontOf(p1);
        Slam();
        // One slam on a mush costs exactly 2 Health. Health is then set to 2, so a second slam
        // lands on exactly 0 and player 1 wins.
        Assert.Equal(start - 2, f.Health);
        f.Health = 2;
        MushInFrontOf(p1);
        Slam();
        Assert.Equal(0f, f.Health);
        Engine.Run(1f);
        Assert.Equal(1, r.won);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void BashRoyaleCountsTheFightersLeftAndTheLastHumanStandingWins()
    {
        gamemodes gm = Match.Start(39, "crate", count: 1);
        round_manager_royale r = GameObject.Find("round_manager_royale").GetComponent<round_manager_royale>();
        Match.Countdown();
        // count: 1 still yields 100 fighters, and slot 0 is the only one not run by AI. Once all
        // 99 others fall, the label reads 1 LEFT, won is 1 and the human's rank is #1.
        Assert.Equal(100, r.playerObjects.Count(p => p != null));
        Assert.False(r.playerObjects[0].GetComponent<arena_crate_controller>().isAI);
        Match.Fall(r.playerObjects.Skip(1).ToArray());
        Engine.Run(4f);
        Assert.Equal("1 LEFT", r.gui_left_txt.text);
        Assert.Equal(1, r.won);
        Assert.Equal("RANK: #1", r.gui_rank_txt[0].text);
    }

    [Fact]
    public void BashRoyaleWithAllHumansOutIsAFail()
    {
        gamemodes gm = Match.Start(39, "crate", count: 1);
        round_manager_royale r = GameObject.Find("round_manager_royale").GetComponent<round_manager_royale>();
        Match.Countdown();
        // Only the human in slot 0 falls. That counts as a fail, won 6, and ranks the human last
        // at #100.
        Match.Fall(r.playerObjects[0]);
        Engine.Run(4f);
        Assert.Equal(6, r.won);
        Assert.Equal("RANK: #100", r.gui_rank_txt[0].text);
    }

    [Fact]
    public void PapuPummelThrownCratesTakeHisHealthToZeroAndWin()
    {
        gamemodes gm = Match.Start(11, "crate");
        game_manager_boss r = GameObject.Find("game_manager_boss").GetComponent<game_manager_boss>();
        Match.Countdown();
        boss_papu_object papu = r.bossObject;
        // Each of up to 200 passes waits half a second. A raised shield is dropped by calling
        // MinionKilled; otherwise a crate is spawned 5 units along z from Papu and given half a
        // second, then marked thrown and moved onto him for two frames. The pass is skipped if his
        // Health is already 0 or his shield went up in the meantime.
        for (int i = 0; i < 200 && papu.Health > 0; i++)
        {
            Engine.Run(0.5f);
            if (papu.shieldActive) { papu.MinionKilled(); continue; }
            GameObject crate = null;
            Engine.Build(() => crate = (GameObject)Object.Instantiate(r.crate_norm_prefab, papu.transform.position + new Vector3(0f, 0f, 5f), Quaternion.identity));
            Engine.Run(0.5f);
            if (papu.Health == 0 || papu.shieldActive) continue;
            crate.GetComponent<crate_behaviour>().thrown = true;
            crate.transform.position = papu.transform.position;
            Engine.Frames(2);
        }
        Assert.Equal(0f, papu.Health);
        Engine.Run(2f);
        Assert.Equal(1, r.won);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void PapuPummelPlayerOneOutFails()
    {
        gamemodes gm = Match.Start(11, "crate");
        game_manager_boss r = GameObject.Find("game_manager_boss").GetComponent<game_manager_boss>();
        Match.Countdown();
        // Player 1 falling ends the boss round as a fail, won 6, within two seconds.
        Match.Fall(r.playerObjects[1]);
        Engine.Run(2f);
        Assert.Equal(6, r.won);
    }

    [Fact]
    public void FightKnightPowerSlamsOnAnotherKnightCountHealthDown()
    {
        gamemodes gm = Match.Start(37, "mallet");
        round_manager_mallet r = GameObject.Find("round_manager_mallet").GetComponent<round_manager_mallet>();
        Match.Countdown();
        GameObject p1 = r.playerObjects[1];
        arena_crate_controller f = p1.GetComponent<arena_crate_controller>();
        Assert.True(f.isKnight);
        float start = f.Health;
        GameObject p2 = r.playerObjects[2];
        // Player 2's controller is disabled, so it stays where it is put, 4 units in front of
        // player 1. The slam must then lower player 1's own Health, which is what the test checks.
        p2.GetComponent<arena_crate_controller>().enabled = false;
        p2.transform.position = p1.transform.position + p1.transform.forward * 4f;
        Slam();
        Assert.True(f.Health < start);
    }
}
