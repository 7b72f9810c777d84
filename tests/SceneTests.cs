/*
 * Runs the scenes that need no server: the loading bar, the main menu, and the single-player
 * scene's tanks and space vehicle. Input comes from host commands such as axis, button, joystick,
 * hold, touch and key. Results are read from transforms, components and screen text. Each wait
 * advances the scene by the given seconds, so every asserted range follows from a rate times a
 * duration.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    [Fact]
    public void LoadingClimbsOnePercentAFrameThenOpensTheMainMenu()
    {
        Play.Start("0");
        Slider bar = GameObject.Find("Progress").GetComponent<Slider>();
        float before = bar.value;
        Host.Frame();
        // One frame raises the slider by 0.01; after two more seconds the main menu is shown.
        Assert.Equal(before + 0.01f, bar.value, 3);
        Play.Do("wait 2");
        Assert.Contains("Canvas/Panel/MainPanel/LOBth", Play.Screen);
        Play.Start("Loading");
        // In the Loading scene, clicking MusicTip reaches the main menu without waiting.
        Play.Do("click MusicTip");
        Assert.Contains("Canvas/Panel/MainPanel/LOBth", Play.Screen);
    }

    [Fact]
    public void TheMainMenuOpensTheGameTheSingleGameOrQuits()
    {
        Play.Start("Main");
        // From the main menu, REBth opens the login panel and LOBth opens the single-game panel;
        // CloseBth goes back one level and then quits.
        Play.Do("click REBth", "wait 0.1");
        Assert.Contains("Canvas/Panel/LoginPanel/LOBth", Play.Screen);
        Play.Start("Main");
        Play.Do("click LOBth");
        Assert.Contains("Canvas/Panel/SingleGamePanel/CloseBth", Play.Screen);
        Play.Do("click CloseBth");
        Assert.Contains("Canvas/Panel/MainPanel/CloseBth", Play.Screen);
        Play.Do("click CloseBth");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void TheSinglePlayerTankDrivesChargesFiresAndJumps()
    {
        Play.Start("SingleGame");
        Transform tank = GameObject.Find("SinglePlayer").transform;
        // One second at full Vertical ends near z = 5, about 5 units a second. A 0.75 s turn gives
        // about 90°, about 120° a second.
        Play.Do("axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.InRange(tank.position.z, 4.9f, 5.2f);
        Play.Do("axis Horizontal 1", "wait 0.75", "axis Horizontal 0");
        Assert.InRange(tank.eulerAngles.y, 89f, 95f);
        tank.gameObject.SetActive(false);
        tank.gameObject.SetActive(true);
        // The joystick held straight down for a second turns the tank to face 180° and drives it
        // from about z = 5 back to about 0.
        Play.Do("joystick MoveButton 0 -1", "wait 1", "joystick MoveButton end");
        Assert.InRange(tank.eulerAngles.y, 179f, 181f);
        Assert.InRange(tank.position.z, -0.2f, 0.2f);
        // Holding fire for 0.4 s charges the slider to 23. On release the bullet leaves at speed
        // 23 and the ammo count drops by one.
        Play.Do("button Fire down", "wait 0.4");
        Assert.Contains("SinglePlayer/UI/PowerSlider: Slider 23", Play.Screen);
        Play.Do("button Fire up");
        GameObject bullet = GameObject.Find("Bullet(Clone)");
        Assert.Equal(23f, bullet.GetComponent<Rigidbody>().velocity.magnitude, 0);
        Assert.Contains("SinglePlayer/UI/AmmoInfo: Text \"119\"", Play.Screen);
        // The count reads 118 while fire is still held, so a shot leaves after a second of
        // charging without a release.
        Play.Do("wait 1", "button Fire down", "wait 1");
        Assert.Contains("SinglePlayer/UI/AmmoInfo: Text \"118\"", Play.Screen);
        Play.Do("button Fire up");
        // 118 more shots 0.8 s apart use up the remaining ammo; the warning then shows, and 3.1 s
        // later a release fires nothing.
        for (int i = 0; i < 118; i++)
        {
            Play.Do("wait 0.8", "button Fire up");
        }
        Play.Do("wait 0.1");
        Assert.Contains("SinglePlayer/UI/Info: Text \"子弹告急!\"", Play.Screen);
        Play.Do("wait 3.1", "button Fire up");
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        EasyButton jump = GameObject.Find("Jump").GetComponent<EasyButton>();
        // Pressing Jump deactivates the button; it is still off at 1.4 s and active again by 1.6
        // s.
        Play.Do("button Jump down");
        Assert.False(jump.isActivated);
        Play.Do("wait 1.4");
        Assert.False(jump.isActivated);
        Play.Do("wait 0.2");
        Assert.True(jump.isActivated);
    }

    [Fact]
    public void TheKeyboardTankMovesFiresAtItsPaceAndWrecksAnEnemy()
    {
        Play.Start("SingleGame");
        PlayerMovement tank = GameObject.Find("KeyboardTankUnit").GetComponent<PlayerMovement>();
        PlayerMovement enemy = GameObject.Find("TargetTankUnit").GetComponent<PlayerMovement>();
        Play.Do("axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
        Assert.InRange(tank.transform.position.x, -15.1f, -14.7f);
        // Holding fire for 1.1 s gives exactly three bullets, which is the fire pace the test name
        // refers to.
        Play.Do("hold Mouse0", "wait 1.1", "release Mouse0");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bullet").Length);
        Assert.True(Battle.instance.IsSameCamp(tank.gameObject, tank.gameObject));
        Assert.False(Battle.instance.IsSameCamp(tank.gameObject, enemy.gameObject));
        for (int i = 0; i < 4; i++)
        {
            // Four simulated bullet hits take the enemy to 0 hp. It then loses its control, gains
            // a Wreck child, and the shooter's killUStartTime is under a second old.
            Play.Do("hold Mouse0", "release Mouse0", "touch Bullet(Clone) TargetTankUnit enter", "wait 0.5");
        }
        Assert.Equal(0f, enemy.curHp);
        Assert.Equal(PlayerMovement.CtrlPlayer.none, enemy.ctrlayer);
        Assert.NotNull(enemy.transform.Find("Wreck(Clone)"));
        Assert.True(Time.time - tank.killUStartTime < 1f);
    }

    [Fact]
    public void WalkersBoardTheSpaceVehicleDriveShootAndLeave()
    {
        Play.Start("SingleGame");
        Transform plane = GameObject.Find("SpacePlane").transform;
        Transform walker2 = GameObject.Find("Walker2").transform;
        // The arrow key moves Walker2, not Walker1, a short way along z.
        Play.Do("hold UpArrow", "wait 0.5", "release UpArrow");
        Assert.InRange(walker2.position.z, 0f, 0.3f);
        // Touching a seat parents the walker to it. Vertical then drives the plane about 10 units
        // a second, Mouse X turns Shoot1 about 90° in 0.75 s, and E unparents Walker1 and
        // re-enables its PlayerSpace.
        Play.Do("touch SpacePlane/Driver Walker1 enter", "touch SpacePlane/Shoot1 Walker2 enter");
        Assert.Equal(plane.Find("Driver"), GameObject.Find("Walker1").transform.parent);
        Play.Do("axis Vertical 1", "wait 0.5", "axis Vertical 0");
        Assert.InRange(plane.position.z, 4.9f, 5.3f);
        Play.Do("axis \"Mouse X\" 1", "wait 0.75", "axis \"Mouse X\" 0");
        Assert.InRange(plane.Find("Shoot1").eulerAngles.y, 89f, 95f);
        Play.Do("hold Mouse0", "release Mouse0");
        Assert.NotNull(GameObject.Find("SpaceBullet(Clone)"));
        Play.Do("key E");
        Assert.Null(GameObject.Find("Walker1").transform.parent);
        Assert.True(GameObject.Find("Walker1").GetComponent<PlayerSpace>().enabled);
    }
}
