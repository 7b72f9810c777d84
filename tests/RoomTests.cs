/*
 * Plays multiplayer room flows end to end against the server started by Play.Online. This process
 * is Alice, and a Remote process plays Bobby, or Carol in one test. Each client is driven by
 * commands and checked through its printed screen. The two clients and the server run at once, so
 * any check of another client's change goes through WaitFor polling. Play.WaitFor runs frames, and
 * Remote.WaitFor rereads its screen. Both return the last screen even when the text never
 * appeared, so the assertion after each one still decides the result. Each test disposes the
 * Remote with using, which quits its process, then stops the server.
 */
extern alias server;
using UnityEngine;
using Xunit;

public class RoomTests
{
    const string Tip = "Canvas/Tips/TipPanel/Text: Text ";
    /// <summary>
    /// Path prefixes of the first two seats; the host sits in Seat0, and the assertions show a
    /// joining player landing in Seat1.
    /// </summary>
    const string Seat0 = "RoomPerfabs/LowNumber/Player0/";
    const string Seat1 = "RoomPerfabs/LowNumber/Player1/";

    /// <summary>
    /// Alice (this client) in the lobby, and Bobby (a second client) in the lobby too.
    /// </summary>
    static Remote TwoPlayers(out server::GameServer.Server server)
    {
        // Starts the server on a free port and Alice's scene pointed at it.
        server = Play.Online();
        Play.Account("alice1", "secret123", "Alice");
        // Play.Account stops at the lobby's wintext panel, so OKBth is clicked here;
        // Remote.Account clicks it itself.
        Play.Do("click OKBth");
        var bobby = new Remote(server.Port);
        bobby.Account("bobby1", "secret123", "Bobby");
        return bobby;
    }

    /// <summary>
    /// Alice creates a room and Bobby joins it by its row.
    /// </summary>
    static void BothInRoom(Remote bobby)
    {
        Play.CreateRoom();
        // JoinRoom clicks the first row, which is Alice's room because it is the only one.
        bobby.JoinRoom();
        bobby.WaitFor("PrepareBth");
        // Waiting on Alice's side as well makes sure both clients show the join before the test
        // goes on.
        Play.WaitFor(Seat1 + "name: Text \"Bobby\"");
    }

    [Fact]
    public void TheRoomListShowsOneRowPerRoomAndRefreshes()
    {
        var bobby = TwoPlayers(out var server);
        using (bobby)
        {
            // Here Bobby creates the room, so Alice's list is filled from the server rather than
            // from her own action.
            bobby.Do("click MulGame_Bth");
            bobby.WaitFor("RoomList/new");
            bobby.Do("click new");
            bobby.WaitFor("StartBth");
            Play.Do("click MulGame_Bth");
            string screen = Play.WaitFor("roomname");
            Assert.Contains("room(Clone)/roomname: Text \"序号1\"", screen);
            Assert.Contains("room(Clone)/roomnum: Text \"人数1\"", screen);
            Assert.Contains("room(Clone)/roomstats: Text \"准备中\"", screen);
            Assert.Contains("room(Clone)/roommode: Text \"单人模式\"", screen);
            // After a refresh and 0.3 s of frames, exactly one row must remain, so a refresh
            // replaces the rows instead of adding to them.
            Play.Do("click refh", "wait 0.3");
            Assert.Contains(Tip + "\"刷新成功\"", Play.Screen);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(Play.Screen, "roomname"));
            Play.Do("click RoomList/close");
            Assert.Contains("RoomLabPanel/MulGame_Bth", Play.Screen);
        }
        server.Stop();
    }

    [Fact]
    public void TheCreatorEntersItsRoomAsHost()
    {
        var server = Play.Online();
        Play.Account("alice1", "secret123", "Alice");
        Play.Do("click OKBth", "click MulGame_Bth");
        Play.WaitFor("RoomList/new");
        Play.Do("click new");
        // Checked right after the click without waiting, so the list panel closes before the room
        // is shown.
        Assert.DoesNotContain("RoomList/new", Play.Screen);
        // The host gets StartBth but neither ready button, and every empty seat, up to Player7,
        // shows the placeholder.
        string screen = Play.WaitFor("[房主]");
        Assert.Contains(Seat0 + "name: Text \"[房主]  Alice\"", screen);
        Assert.Contains("RoomPerfabs/StartBth", screen);
        Assert.DoesNotContain("PrepareBth", screen);
        Assert.DoesNotContain("CanelBth", screen);
        Assert.Contains(Seat1 + "name: Text \"<空位>\"", screen);
        Assert.Contains("hightNumber/Player7/name: Text \"<空位>\"", screen);
        server.Stop();
    }

    [Fact]
    public void ASecondPlayerJoinsChatsAndGetsReady()
    {
        var bobby = TwoPlayers(out var server);
        using (bobby)
        {
            BothInRoom(bobby);
            string screen = bobby.Screen;
            Assert.Contains(Seat1 + "name: Text \"Bobby\"", screen);
            Assert.DoesNotContain("StartBth", screen);
            // SendBth is clicked both before typing and after, yet exactly one chat line is
            // expected; Alice's own copy ends with a newline.
            Play.Do("click SendBth", "type Send_IF 你好", "click SendBth");
            Assert.Contains("Conent/Text(Clone): Text \"Alice 说：你好\n\"", Play.WaitFor("说："));
            Assert.Contains("Text(Clone): Text \"Alice 说：你好", bobby.WaitFor("说："));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(Play.Screen, "说："));
            // Getting ready turns Bobby's seat toggle on for Alice and swaps his PrepareBth for
            // CanelBth; cancelling reverses both.
            bobby.Do("click PrepareBth");
            Assert.Contains(Seat1 + "Toggle: Toggle on", Play.WaitFor(Seat1 + "Toggle: Toggle on"));
            Assert.Contains("CanelBth", bobby.WaitFor("CanelBth"));
            Assert.DoesNotContain("PrepareBth", bobby.Screen);
            bobby.Do("click CanelBth");
            Assert.Contains(Seat1 + "Toggle: Toggle off", Play.WaitFor(Seat1 + "Toggle: Toggle off"));
            Assert.Contains("PrepareBth", bobby.WaitFor("PrepareBth"));
        }
        server.Stop();
    }

    [Fact]
    public void TheHostsModeAndBalanceReachTheOtherPlayer()
    {
        var bobby = TwoPlayers(out var server);
        using (bobby)
        {
            Play.CreateRoom();
            // Balance is set before Bobby joins, so he must receive the room's current state when
            // he enters.
            Play.Do("toggle BallanceToggle on");
            bobby.JoinRoom();
            Assert.Contains("BallanceToggle: Toggle on", bobby.WaitFor("BallanceToggle: Toggle on"));
            // Turning Jump on turns Base off, so the mode toggles act as a group.
            Play.Do("toggle JumpGameToggle on", "toggle BallanceToggle off");
            string screen = bobby.WaitFor("JumpGameToggle: Toggle on");
            Assert.Contains("BaseGameToggle: Toggle off", screen);
            // Bobby is not the host, so his attempt leaves NewGameToggle off; the later wait
            // checks that Alice's balance change does reach him.
            bobby.Do("toggle NewGameToggle on");
            Assert.Contains("NewGameToggle: Toggle off", bobby.Screen);
            Assert.Contains("BallanceToggle: Toggle off", bobby.WaitFor("BallanceToggle: Toggle off"));
        }
        server.Stop();
    }

    [Fact]
    public void TheHostKicksAPlayerOut()
    {
        var bobby = TwoPlayers(out var server);
        using (bobby)
        {
            BothInRoom(bobby);
            // KickButton1 belongs to seat 1, where Bobby sits; he gets the tip, returns to the
            // room list, and his seat shows the placeholder again.
            Play.Do("click KickButton1");
            string screen = bobby.WaitFor("您被移除房间");
            Assert.Contains(Tip + "\"您被移除房间\"", screen);
            Assert.Contains("RoomList/new", screen);
            Assert.Contains(Seat1 + "name: Text \"<空位>\"", Play.WaitFor(Seat1 + "name: Text \"<空位>\""));
        }
        server.Stop();
    }

    [Fact]
    public void LeavingTheRoomGoesBackToTheListAndFreesTheSeat()
    {
        var bobby = TwoPlayers(out var server);
        using (bobby)
        {
            BothInRoom(bobby);
            bobby.Do("click RoomPerfabs/CloseBth");
            Assert.Contains("RoomList/new", bobby.WaitFor("RoomList/new"));
            Assert.Contains(Seat1 + "name: Text \"<空位>\"", Play.WaitFor(Seat1 + "name: Text \"<空位>\""));
        }
        server.Stop();
    }

    [Fact]
    public void StartingNeedsTwoPlayersAllReadyThenBothFight()
    {
        var bobby = TwoPlayers(out var server);
        using (bobby)
        {
            Play.CreateRoom();
            // Alone in the room, StartBth gives the not-enough-players tip; waiting 3.1 s clears
            // it before the next check.
            Play.Do("click StartBth");
            Assert.Contains(Tip + "\"玩家数量不够\"", Play.WaitFor("玩家数量不够"));
            Play.Do("wait 3.1");
            bobby.JoinRoom();
            Play.WaitFor(Seat1 + "name: Text \"Bobby\"");
            // With two players but Bobby not ready, starting gives a different tip.
            Play.Do("click StartBth");
            Assert.Contains(Tip + "\"有玩家还没准备好\"", Play.WaitFor("有玩家还没准备好"));
            bobby.Do("click PrepareBth");
            Play.WaitFor(Seat1 + "Toggle: Toggle on");
            Play.Do("click StartBth");
            // timerText shows the match has begun, and the room UI is gone for both clients.
            Assert.Contains("timerText", Play.WaitFor("timerText"));
            Assert.DoesNotContain("RoomPerfabs", Play.Screen);
            Assert.DoesNotContain("RoomPerfabs", bobby.WaitFor("timerText"));
            // A third client sees the room listed as in play, and joining it is refused with a
            // tip.
            var carol = new Remote(server.Port);
            using (carol)
            {
                carol.Account("carol1", "secret123", "Carol");
                carol.Do("click MulGame_Bth");
                Assert.Contains("roomstats: Text \"游戏中\"", carol.WaitFor("游戏中"));
                carol.Do("click room(Clone)/0");
                Assert.Contains(Tip + "\"正在游戏的房间没法加入，等一会吧\"", carol.WaitFor("正在游戏"));
            }
        }
        server.Stop();
    }
}
