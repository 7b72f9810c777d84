/*
 * Checks the lobby's side panels: ranking, settings, server notice and help. Each case starts a
 * server with Play.Online, logs in through Play.Account, closes the first-login panel with OKBth,
 * then opens a panel and closes it again back to the room lobby.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class LobbyScreenTests
{
    [Fact]
    public void TheRankingShowsThePlayerAndEveryAccount()
    {
        var server = Play.Online();
        // Bobby's account is made first and closed back to the login panel, so the ranking later
        // lists two accounts.
        Play.Account("bobby1", "secret123", "Bobby");
        Play.Do("click OKBth", "click close");
        Play.WaitFor("LoginPanel");
        Play.Account("alice1", "secret123", "Alice");
        Play.Do("click Rank_Bth");
        string screen = Play.WaitFor("peopleSorce");
        // The header shows the login ID, while the rows show display names and rank 2 marks the
        // second account.
        Assert.Contains("RankingPanel/winImage/playername: Text \"姓名:alice1\"", screen);
        Assert.Contains("RankingPanel/winImage/ranking: Text \"胜负比:0.00\"", screen);
        Assert.Contains("room(Clone)/peopleName: Text \"姓名:  Bobby\"", screen);
        Assert.Contains("room(Clone)/peopleName: Text \"姓名:  Alice\"", screen);
        Assert.Contains("room(Clone)/peopleNum: Text \"名次:  2\"", screen);
        Assert.Contains("room(Clone)/peopleSorce: Text \"胜负比:   0.00\"", screen);
        Play.Do("click close");
        Assert.Contains("RoomLabPanel/Rank_Bth", Play.Screen);
        Assert.DoesNotContain("RankingPanel", Play.Screen);
        server.Stop();
    }

    [Fact]
    public void SettingsChooseTheShadowQualityAndTheLobbyMusic()
    {
        var server = Play.Online();
        Play.Account("alice1", "secret123", "Alice");
        Play.Do("click OKBth", "click Set_Bth");
        // mapLightShadow is private, so it is read through reflection after each toggle: None, Low
        // → Hard, High → Soft.
        FieldInfo shadows = typeof(MultiBattle).GetField("mapLightShadow", BindingFlags.Instance | BindingFlags.NonPublic);
        Play.Do("toggle NoneToggle on");
        Assert.Equal(LightShadows.None, shadows.GetValue(MultiBattle.instance));
        Play.Do("toggle LowToggle on");
        Assert.Equal(LightShadows.Hard, shadows.GetValue(MultiBattle.instance));
        Play.Do("toggle HighToggle on");
        Assert.Equal(LightShadows.Soft, shadows.GetValue(MultiBattle.instance));
        AudioSource music = MultiBattle.instance.audioManager._audioSource;
        // Switching music on plays a clip whose name starts with LobbyMusic, and switching it off
        // stops it.
        Play.Do("toggle OnToggle on");
        Assert.True(music.isPlaying);
        Assert.StartsWith("LobbyMusic", music.clip.name);
        Play.Do("toggle OffToggle on");
        Assert.False(music.isPlaying);
        Play.Do("click closeBth");
        Assert.Contains("RoomLabPanel/Set_Bth", Play.Screen);
        server.Stop();
    }

    [Fact]
    public void TheServerNoticeShowsTheServersText()
    {
        var server = Play.Online();
        // The notice panel shows the text set on the server.
        server.Notice = "今晚八点维护";
        Play.Account("alice1", "secret123", "Alice");
        Play.Do("click OKBth", "click Boarding_Bth");
        Assert.Contains("SeverBoardingPanel/message: Text \"今晚八点维护\"", Play.WaitFor("今晚八点维护"));
        Play.Do("click closeBth");
        Assert.Contains("RoomLabPanel/Boarding_Bth", Play.Screen);
        server.Stop();
    }

    [Fact]
    public void HelpTabsShowTheirOwnPageAndItemsOpenTheirHelp()
    {
        var server = Play.Online();
        Play.Account("alice1", "secret123", "Alice");
        Play.Do("click OKBth", "click Turoial_Bth");
        Assert.Contains("BirdPanel/CommandPanel/Items/Item1", Play.Screen);
        // Only one help page shows at a time: opening a tab hides the page shown before it.
        Play.Do("toggle GraphicsToggle on");
        Assert.True(GameObject.Find("GraphicsPanel").activeSelf);
        Assert.DoesNotContain("CommandPanel", Play.Screen);
        Play.Do("toggle SoundToggle on");
        Assert.Null(GameObject.Find("GraphicsPanel"));
        Assert.NotNull(GameObject.Find("SoundPanel"));
        Play.Do("toggle PlayToggle on");
        Assert.NotNull(GameObject.Find("PlayPanel"));
        Assert.Null(GameObject.Find("SoundPanel"));
        Play.Do("toggle CommandToggle on");
        // Command items 1 to 6 each open their own Horse page, whose close button removes it.
        for (int i = 1; i <= 6; i++)
        {
            Play.Do("click Item" + i);
            Assert.Contains("Canvas/Panel/Horse" + i + "/closeBth", Play.Screen);
            Play.Do("click Horse" + i + "/closeBth");
            Assert.DoesNotContain("Horse" + i, Play.Screen);
        }
        Play.Do("click BirdPanel/closeBth");
        Assert.Contains("RoomLabPanel/Turoial_Bth", Play.Screen);
        Assert.DoesNotContain("BirdPanel", Play.Screen);
        server.Stop();
    }
}
