using System.Linq;
using UnityEngine;
using Xunit;

public class FamilyTests
{
    /// <summary>Player p pops each of its balloons that stands in the arena, as the trigger reports it.</summary>
    static void PopBalloons(GameObject player, int p)
    {
        foreach (GameObject b in GameObject.FindGameObjectsWithTag("wumpa"))
            if (b.GetComponent<wumpa_pickup>() && b.GetComponent<wumpa_pickup>().playerLoon == p)
                Engine.Send(b, "OnTriggerEnter", player.GetComponent<Collider>());
    }

    [Fact]
    public void RingDingPoppingTheBalloonsBringsHealthToZeroAndWins()
    {
        gamemodes gm = Match.Start(14, "ring", () => Arenas.Family<round_manager_ring>("round_manager_ring"));
        round_manager_ring r = GameObject.Find("round_manager_ring").GetComponent<round_manager_ring>();
        Match.Countdown();
        arena_crate_controller f = r.playerObjects[2].GetComponent<arena_crate_controller>();
        Assert.True(f.isDing);
        float start = f.Health;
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
            mush.transform.position = fighter.transform.position + fighter.transform.forward * 4f;
            Arenas.Art(mush.AddComponent<mush_object>());
        });
    }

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
        gamemodes gm = Match.Start(15, "mallet", () => Arenas.Family<round_manager_mallet>("round_manager_mallet"));
        round_manager_mallet r = GameObject.Find("round_manager_mallet").GetComponent<round_manager_mallet>();
        Match.Countdown();
        GameObject p1 = r.playerObjects[1];
        arena_crate_controller f = p1.GetComponent<arena_crate_controller>();
        Assert.True(f.isMash);
        float start = f.Health;
        MushInFrontOf(p1);
        Slam();
        Assert.Equal(start - 2, f.Health);
        f.Health = 2;
        MushInFrontOf(p1);
        Slam();
        Assert.Equal(0f, f.Health);
        Engine.Run(1f);
        Assert.Equal(1, r.won);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}
