/*
 * Plays full matches between two clients and checks what each one shows. Play drives the client
 * under test as alice1, and the handle returned by Play.Fight drives Bobby's client. The server
 * comes out through the out parameter and is stopped only after the using block has disposed
 * Bobby's client. The number passed first to Play.Fight selects the class that each case fires
 * with. Play.Screen is read as a text dump of the interface, while Play.Until and Play.WaitFor
 * poll for results that only show up after a network round trip.
 */
extern alias server;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    [Fact]
    public void TheBattleStartsWithBothTanksOnTheirSpawnPointsAndBothTargets()
    {
        var bobby = Play.Fight(0, out var server);
        using (bobby)
        {
            // Alice's own client shows the class line and the goal of guarding the target right
            // after the match starts.
            Assert.Contains("modeText: Text \"你的职业是：火枪手\"", Play.Screen);
            Assert.Contains("ShowInfo: Text \"守护目标\"", Play.Screen);
            // The map is reached two ways: through MultiBattle's reference, and through the object
            // tagged Map_Main whose spawn points the positions are compared against.
            Map map = MultiBattle.instance.map.GetComponent<Map>();
            Map placed = GameObject.FindGameObjectWithTag("Map_Main").GetComponent<Map>();
            // Precision 3 compares to three decimals, so each tank must sit on the first
            // grandchild of its team's spawn transform.
            Assert.Equal(placed.RedSpawnTransform.GetChild(0).GetChild(0).position.x, Play.Tank("alice1").transform.position.x, 3);
            Assert.Equal(placed.BlueSpawnTransform.GetChild(0).GetChild(0).position.z, Play.Tank("bobby1").transform.position.z, 3);
            Assert.Equal(Player.PlayerCamp.Red, Play.Tank("alice1").playerCamp);
            Assert.Equal(Player.PlayerCamp.Blue, Play.Tank("bobby1").playerCamp);
            // On Alice's screen Bobby is an enemy, so his name and HP bar are hidden while Alice's
            // own HP bar stays shown.
            Assert.False(Play.Tank("bobby1").nameText.gameObject.activeSelf);
            Assert.False(Play.Tank("bobby1").HpSlider.gameObject.activeSelf);
            Assert.True(Play.Tank("alice1").HpSlider.gameObject.activeSelf);
            // Both team targets start with their sliders at the server's TargetHp value.
            Assert.Equal(server.TargetHp, GameObject.Find("RedBoss(Clone)").GetComponent<RedBoss>().hpSlider.value);
            Assert.Equal(server.TargetHp, GameObject.Find("BlueBoss(Clone)").GetComponent<BlueBoss>().hpSlider.value);
            Assert.NotNull(GameObject.Find("AmmoFactory(Clone)"));
            // Bobby's screen shows the same class line prefix, though his class text is not
            // pinned.
            Assert.Contains("modeText: Text \"你的职业是：", bobby.Screen);
            Assert.NotNull(map);
        }
        server.Stop();
    }

    [Fact]
    public void DrivingMovesTheTankAndTheOtherClientsCopyFollows()
    {
        var bobby = Play.Fight(1, out var server);
        using (bobby)
        {
            Vector3 start = Play.Tank("alice1").transform.position;
            // Half a second of full forward input must carry Alice more than 2 units along z.
            Play.Do("axis Vertical 1", "wait 0.5", "axis Vertical 0");
            Assert.True(Play.Tank("alice1").transform.position.z > start.z + 2);
            Vector3 copy = Play.Tank("bobby1").transform.position;
            bobby.Do("joystick MoveButton 1 0", "wait 0.5", "joystick MoveButton end");
            // Bobby's joystick moves his own tank, and the test polls until Alice's copy of it has
            // shifted more than 1 unit in x.
            Assert.True(Play.Until(() => Play.Tank("bobby1").transform.position.x > copy.x + 1));
        }
        server.Stop();
    }

    [Fact]
    public void TheFirstClassChargesThroughThreeLevelsAndTheShotIsReplayed()
    {
        var bobby = Play.Fight(0, out var server);
        using (bobby)
        {
            // A 0.4 s hold fires a level-one shot, using one of 30 rounds.
            Play.Do("button Fire down", "wait 0.4", "button Fire up");
            Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
            Assert.Contains("alice1/UI/AmmoInfo: Text \"29\"", Play.Screen);
            // A press within the 0.8 s cooldown fires nothing.
            Play.Do("button Fire down", "wait 0.4", "button Fire up");
            Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
            // After a 3 s pause, a 0.6 s hold gives a second-level shot that costs 2 rounds,
            // leaving 27.
            Play.Do("wait 3", "button Fire down", "wait 0.6", "button Fire up");
            Assert.Equal(2, GameObject.FindGameObjectsWithTag("Bullet").Length);
            Assert.Contains("alice1/UI/AmmoInfo: Text \"27\"", Play.Screen);
            // Holding for 1 s reaches the third level, which fires while still held and costs 3
            // rounds: 27 - 3 = 24.
            Play.Do("wait 3", "button Fire down", "wait 1");
            Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bullet").Length);
            Assert.Contains("alice1/UI/AmmoInfo: Text \"24\"", Play.Screen);
            Play.Do("button Fire up", "wait 3");
            // Bobby's charged shot must show up on Alice's screen, and the Bullet count there has
            // to come back to 3.
            bobby.Do("button Fire down", "wait 1");
            Assert.True(Play.Until(() => GameObject.FindGameObjectsWithTag("Bullet").Length == 3));
        }
        server.Stop();
    }

    [Theory]
    [InlineData(1, "BulletMany(Clone)", 59)]
    [InlineData(2, "BulletPumkin(Clone)", 9)]
    [InlineData(3, "BulletSmall(Clone)", 99)]
    [InlineData(4, "BulletSnipe(Clone)", 7)]
    public void EachClassFiresItsOwnBulletsAndTheShotIsReplayed(int model, string bullet, int ammoLeft)
    {
        // Each class fires its own bullet prefab, and ammoLeft is the counter after a single
        // press.
        var bobby = Play.Fight(model, out var server);
        using (bobby)
        {
            Play.Do("button Fire down", "button Fire up");
            Assert.NotNull(GameObject.Find(bullet));
            Assert.Contains("alice1/UI/AmmoInfo: Text \"" + ammoLeft + "\"", Play.Screen);
            // Waiting 3.1 s gives Alice's bullet time to go, so the later Find can only succeed
            // through Bobby's replayed shot.
            Play.Do("wait 3.1");
            bobby.Do("button Fire down", "button Fire up");
            Assert.True(Play.Until(() => GameObject.Find(bullet) != null));
        }
        server.Stop();
    }

    [Fact]
    public void OneSixthClassVolleyIsReplayedOnce()
    {
        var bobby = Play.Fight(5, out var server);
        using (bobby)
        {
            bobby.Do("button Fire down", "button Fire up");
            // The wait 0.5 lets the whole volley arrive, and exactly 5 bullets prove that one
            // press is replayed as one volley and not more.
            Play.Until(() => GameObject.FindGameObjectsWithTag("Bullet").Length > 0);
            Play.Do("wait 0.5");
            Assert.Equal(5, GameObject.FindGameObjectsWithTag("Bullet").Length);
            // Twelve presses 1.1 s apart use up the class's ammo, after which the counter reads 0
            // and the empty message is shown.
            for (int i = 0; i < 12; i++)
            {
                Play.Do("button Fire down", "button Fire up", "wait 1.1");
            }
            Assert.Contains("alice1/UI/AmmoInfo: Text \"0\"", Play.Screen);
            Assert.Contains("alice1/UI/Info: Text \"子弹为空!\"", Play.Screen);
        }
        server.Stop();
    }

    [Fact]
    public void JumpWorksInJumpModeAndTheSwordIsSeenByBoth()
    {
        // The extra arguments set the match to 60 and switch on jump mode through the
        // JumpGameToggle option.
        var bobby = Play.Fight(2, out var server, 60, "JumpGameToggle");
        using (bobby)
        {
            Assert.True(GameObject.Find("Jump").GetComponent<EasyButton>().enable);
            // Pressing Jump disables the button, and it is enabled again within 2 s.
            Play.Do("button Jump down");
            Assert.False(GameObject.Find("Jump").GetComponent<EasyButton>().enable);
            Play.Do("wait 2");
            Assert.True(GameObject.Find("Jump").GetComponent<EasyButton>().enable);
            // Bobby's sword, held under the Arrow button, becomes visible on Alice's copy of his
            // tank.
            bobby.Do("button Arrow down");
            Assert.True(Play.Until(() => Play.Tank("bobby1").Arrow.activeSelf));
        }
        server.Stop();
    }

    [Fact]
    public void TheTimerScoreboardAndPauseFollowTheMatch()
    {
        // With 13 passed, the timer soon reaches 00:09, and from that point it is drawn with red
        // above zero and green at zero.
        var bobby = Play.Fight(3, out var server, 13);
        using (bobby)
        {
            Text timer = MultiBattle.instance.timerText;
            Play.WaitFor("timerText: Text \"00:09\"");
            Assert.True(timer.color.r > 0);
            Assert.Equal(0f, timer.color.g);
            Play.Do("hold Tab");
            // While Tab is held the scoreboard lists both players, and Alice's own row is marked.
            string screen = Play.WaitFor("[我]");
            Assert.Contains("Player0/name: Text \"名字：Alice[我]", screen);
            Assert.Contains("Player1/name: Text \"名字：Bobby", screen);
            Play.Do("release Tab");
            Assert.DoesNotContain("PlayerInfoTran", Play.Screen);
            // The first Escape press leaves the pause panel closed, and only the second one opens
            // it.
            Play.Do("key Escape");
            Assert.DoesNotContain("Android_Pause", Play.Screen);
            Play.Do("key Escape");
            Assert.Contains("Android_Pause", Play.Screen);
        }
        server.Stop();
    }

    [Fact]
    public void LeavingGivesTheOtherTeamTheWin()
    {
        var bobby = Play.Fight(4, out var server);
        using (bobby)
        {
            // Bobby leaving sends his client back to the room list and gives Alice a win with the
            // opponent-fled reason.
            bobby.Do("click ExitBth");
            Assert.Contains("RoomList/new", bobby.WaitFor("RoomList/new"));
            string screen = Play.WaitFor("吓跑");
            Assert.Contains("WinTeam/ContentText: Text \"胜利\"", screen);
            Assert.Contains("BattleInfo/ContentText: Text \"你的气场太强了，对面已经被你吓跑了\"", screen);
            // The battle map is removed once the result is shown.
            Assert.Null(GameObject.FindGameObjectWithTag("Map_Main"));
            // Two Escape presses after the result do not open the pause panel.
            Play.Do("key Escape", "wait 0.1", "key Escape");
            Assert.DoesNotContain("Android_Pause", Play.Screen);
        }
        server.Stop();
    }

    [Fact]
    public void WhenTimeRunsOutBothSeeTheResultAndTheLobbyCountsTheGame()
    {
        // With a 6 s match and no damage done, the match ends in a draw with 10 coins.
        var bobby = Play.Fight(0, out var server, 6);
        using (bobby)
        {
            string screen = Play.WaitFor("平局");
            Assert.Contains("BattleInfo/ContentText: Text \"双方的目标点都没有损失~\"", screen);
            Assert.Contains("MoneyResultPanel/Text: Text \"金币：10\"", screen);
            Assert.Contains("平局", bobby.WaitFor("平局"));
            // The result panel's ok button shows only after a delay, and 3.2 s is enough for it to
            // appear.
            Assert.DoesNotContain("winPanel/ok", Play.Screen);
            Play.Do("wait 3.2");
            Play.Do("click winPanel/ok");
            // Back in the lobby, a draw leaves the win rate at 0.00 while the coins total 10.
            Assert.Contains("wintext: Text \"胜率:0.00\"", Play.WaitFor("胜率"));
            Assert.Contains("moneytext: Text \"金币:10\"", Play.WaitFor("金币:10"));
        }
        server.Stop();
    }

    [Theory]
    [InlineData("TV", 1, "胜利", "时间到了,你们的目标点血量多")]
    [InlineData("TF", 2, "失败", "时间到了,你们的目标点血量少")]
    public void TheResultPanelTellsEachOutcome(string code, int camp, string title, string reason)
    {
        Play.Start("Game");
        // teamIndex 1 makes the player Red, so camp 1 gives the win title and reason and camp 2
        // gives the loss, each with the passed 30 coins.
        MultiBattle.instance.teamIndex = 1;
        PanelMgr.instance.OpenPanel<WinPanel>("", code, camp, "30");
        string screen = Play.Screen;
        Assert.Contains("WinTeam/ContentText: Text \"" + title + "\"", screen);
        Assert.Contains("BattleInfo/ContentText: Text \"" + reason + "\"", screen);
        Assert.Contains("MoneyResultPanel/Text: Text \"金币：30\"", screen);
    }
}
