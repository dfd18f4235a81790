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
}
