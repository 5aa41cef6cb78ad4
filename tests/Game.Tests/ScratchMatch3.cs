using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityPlayer;
using Xunit;

public class ScratchMatch3
{
    static void Board()
    {
        for (int y = 8; y >= 0; y--)
        {
            var line = "";
            for (int x = 0; x < 9; x++)
            {
                var s = Slot.all.Get(new int2(x, y));
                string c = !s ? "  ." : !s.chip ? "  _" : s.chip is SimpleChip ? "  " + s.chip.colored.color.ToString().Substring(0, 1) : " " + s.chip.name.Substring(0, 2);
                if (s && s.block) c = c.Substring(0, 2) + "*";
                line += c;
            }
            Console.WriteLine(line);
        }
        Console.WriteLine("moves " + SessionInfo.current.movesCount + " score " + SessionInfo.current.score + " mode " + SessionInfo.current.rule.GetMode() + " playing " + SessionInfo.current.isPlaying + " goals " + string.Join(",", SessionInfo.current.GetGoals().Select(g => g.name + ":" + g.GetCurrentTargetLeft())));
    }

    [Fact]
    public void Run()
    {
        SceneTable.Register((int)SceneID.Match3Scene, "Match3Scene", Match3Scene.Build);
        SceneTable.Register((int)SceneID.Startup, "Startup", () => { });
        SceneTable.Register((int)SceneID.DecorScene, "DecorScene", () => { });
        Player.Start((int)SceneID.Startup);
        SaveManager.Init(null);
        LevelData.Instance.Init(new GameDetails { levelCount = 15 });
        var core = Core.Instance;
        core.tournamentManager = core.gameObject.AddComponent<TournamentManager>();
        core.dialogueManager = core.gameObject.AddComponent<DialogueManager>();
        core.coinsManager = core.gameObject.AddComponent<CoinsManager>();
        core.gemsManager = core.gameObject.AddComponent<GemsManager>();
        var level = Environment.GetEnvironmentVariable("M3LEVEL");
        SaveManager.playerData.publicData.currentLevelPlayed = level == null ? 0 : int.Parse(level);
        SceneManager.LoadScene((int)SceneID.Match3Scene);
        Player.Execute("wait 3");
        Board();
        var group = typeof(LevelRule).GetMethod("Group", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        for (int i = 0; i < 40; i++)
        {
            if (SessionInfo.current == null || !SessionInfo.current.isPlaying || SessionInfo.current.rule.GetMode() != PlayingMode.Wait) { Player.Frames(30); continue; }
            Slot best = null; int bestN = 0;
            foreach (var s in Slot.allActive.Values)
            {
                if (s.chip is IBomb) { best = s; bestN = 999; break; }
                int n = ((List<Slot>)group.Invoke(null, new object[] { s })).Count;
                int bonus = s.nearSlot.Values.Count(x => x.GetCurrentContent() && !(x.GetCurrentContent() is SimpleChip));
                if (n >= 2 && n + bonus * 3 + UnityEngine.Random.Range(0, 3) > bestN) { best = s; bestN = n + bonus * 3; }
            }
            if (best) Player.Execute("tap " + best.name);
            Player.Execute("wait 2");
        }
        Board();
        var f = GameObject.Find("UI").transform.Find("Field");
        Console.WriteLine("FIELD " + (f == null ? "null" : f.gameObject.activeSelf + " " + f.gameObject.activeInHierarchy));
        Player.Execute("screen");
    }
}
