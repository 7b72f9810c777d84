/*
 * Drives the Game scene's login and register panels through host commands and checks the printed
 * screen text. Stored preferences fill the login fields, and register rules are checked one at a
 * time. Each failed check shows a tip that lasts about three seconds. An unreachable server gives
 * a connection tip, and the close button asks to quit. Each test starts the scene fresh, so every
 * step within a test relies on the UI state left by the one before it.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>
    /// Prefix of the tip panel's line on the printed screen; each test appends the quoted message
    /// it expects.
    /// </summary>
    const string Tip = "Canvas/Tips/TipPanel/Text: Text ";

    [Fact]
    public void LoginPanelShowsTheRememberedNameAndPassword()
    {
        // Each argument becomes a key=value line of the preferences file that Play.Start points
        // UNITY_PREFS at; the password comes from the PM entry.
        Play.Start("Game", "username=alice", "PM=secret123");
        Assert.Contains("Canvas/Panel/LoginPanel/IDInput: InputField \"alice\"", Play.Screen);
        Assert.Contains("Canvas/Panel/LoginPanel/PWInput: InputField \"secret123\"", Play.Screen);
        Assert.Contains("Canvas/Panel/LoginPanel/RMPasswordToggle: Toggle on", Play.Screen);
    }

    [Fact]
    public void AnEmptyFieldShowsATipThatClosesAfterThreeSeconds()
    {
        // Only a name is stored, so the password field is empty when LOBth is clicked.
        Play.Start("Game", "username=alice");
        Play.Do("click LOBth");
        Assert.Contains(Tip + "\"用户名和密码不能为空\"", Play.Screen);
        // At 2.9 s the panel is still shown; 0.2 s later it has closed, so switching panels and
        // clicking again must raise a new tip.
        Play.Do("wait 2.9");
        Assert.Contains("TipPanel", Play.Screen);
        Play.Do("wait 0.2", "click REBth", "click LOBth");
        Assert.Contains(Tip + "\"用户名和密码不能为空\"", Play.Screen);
    }

    [Fact]
    public void RegisterChecksEachRuleInOrderAndGoesBack()
    {
        Play.Start("Game");
        // On the register panel LOBth submits. "bob!" is 4 characters with a symbol, "abc" is 3,
        // and the confirmation differs; the mismatch is reported first.
        Play.Do("click REBth", "type IDInput bob!", "type PWInput abc", "type \"PWInput (1)\" abd", "click LOBth");
        Assert.Contains(Tip + "\"两次密码不一样\"", Play.Screen);
        // Each fix waits 3.1 s so the previous tip has closed; with the passwords matching, the
        // 4-character name fails the 6-character rule next.
        Play.Do("wait 3.1", "type \"PWInput (1)\" abc", "click LOBth");
        Assert.Contains(Tip + "\"用户名长度不够6个字符\"", Play.Screen);
        // "bobby!" has 6 characters, so the 3-character password now fails the 8-character rule.
        Play.Do("wait 3.1", "type IDInput bobby!", "click LOBth");
        Assert.Contains(Tip + "\"密码长度不够8个字符\"", Play.Screen);
        // "abc_defgh" has 9 characters and passes the length check, but the "!" in the name is
        // checked before the password's underscore.
        Play.Do("wait 3.1", "type PWInput abc_defgh", "type \"PWInput (1)\" abc_defgh", "click LOBth");
        Assert.Contains(Tip + "\"用户名不能出现非英文和数字的字符\"", Play.Screen);
        Play.Do("wait 3.1", "type IDInput bobby1", "click LOBth");
        Assert.Contains(Tip + "\"密码不能出现非英文和数字的字符\"", Play.Screen);
        // REBth on the register panel leads back to the login panel.
        Play.Do("click REBth");
        Assert.Contains("Canvas/Panel/LoginPanel/LOBth", Play.Screen);
        Assert.DoesNotContain("ResigetPanel", Play.Screen);
    }

    [Fact]
    public void WithNoServerLoginAndRegisterSayTheyCannotConnect()
    {
        // ClosedPort returns a loopback port with no listener, so every connect attempt fails.
        Play.Start("Game", "ServerHost=127.0.0.1", "ServerPort=" + Play.ClosedPort());
        Play.Do("type IDInput alice", "type PWInput secret123", "click LOBth");
        Assert.Contains(Tip + "\"无法连接服务器···\"", Play.Screen);
        Assert.Contains("LoginPanel/LOBth", Play.Screen);
        // The register path reports a different failure text from the login path.
        Play.Do("wait 3", "click REBth", "type IDInput alice1", "type PWInput secret123", "type \"PWInput (1)\" secret123", "click LOBth");
        Assert.Contains(Tip + "\"服务器连接失败\"", Play.Screen);
    }

    [Fact]
    public void TheCloseButtonQuits()
    {
        Play.Start("Game");
        Play.Do("click CloseBth");
        Assert.True(Application.QuitRequested);
    }
}
