/*
 * Checks effects triggered by events: kill rewards, skills used and copied to the other client,
 * timed map events, and terrain hazards and zones. Each case sets up a two-client fight and sends
 * touch or collide commands as the contacts. Most checks read the resulting hp, speed, camera or
 * layer values straight off the affected objects.
 */
using UnityEngine;
using Xunit;

public class EventTests
{
    [Fact]
    public void EverySecondKillGrantsASkill()
    {
        var bobby = Play.Fight(0, out var server);
        using (bobby)
        {
            // The shield does not stop the Abyss, which kills Bobby anyway.
            bobby.Do("touch SheidItem bobby1 enter", "click SkillIco");
            Assert.True(Play.Until(() => Play.Tank("bobby1").isSheid));
            Play.Do("touch Abyss bobby1 enter");
            Assert.True(Play.Until(() => Play.Tank("bobby1").hp <= 0));
            // GameMgr.game.killNum counts the kills; after one the skill icon is still absent.
            Assert.Equal(1, GameMgr.game.killNum);
            Assert.DoesNotContain("SkillIco", Play.Screen);
            Assert.True(Play.Until(() => Play.Tank("bobby1").hp == 100f));
            // Respawn restores 100 hp and removes the shield.
            Assert.False(Play.Tank("bobby1").isSheid);
            Play.Do("touch Abyss bobby1 enter");
            Assert.True(Play.Until(() => Play.Tank("bobby1").hp <= 0));
            Assert.Equal(2, GameMgr.game.killNum);
            // The second kill grants a skill, whose icon text is a name followed by x and a count.
            Assert.Matches("SkillIco/Text: Text \"\\w+x\\d\"", Play.Screen);
        }
        server.Stop();
    }

    [Fact]
    public void SkillsRunWhenUsedAndOnTheOtherClientToo()
    {
        var bobby = Play.Fight(0, out var server);
        using (bobby)
        {
            Play.Do("touch SpeedItem alice1 enter", "click SkillIco");
            // The speed skill raises speed from 7 to 9, and it drops back once 5 s have passed.
            Assert.Equal(9f, Play.Tank("alice1").speed);
            Play.Do("wait 5.1");
            Assert.Equal(7f, Play.Tank("alice1").speed);
            Play.Do("touch BigTankItem alice1 enter", "click SkillIco");
            // The big-tank skill scales SphereObj to 30.
            Assert.Equal(new Vector3(30, 30, 30).x, Play.Tank("alice1").SphereObj.transform.localScale.x);
            Play.Do("touch JumpItem alice1 enter", "click SkillIco");
            Assert.True(Play.Tank("alice1").PlaneObj.activeSelf);
            bobby.Do("touch MultFireItem bobby1 enter", "click SkillIco");
            // Bobby's skill object shows on Alice's copy of his tank and is gone after 4.1 s.
            Assert.True(Play.Until(() => Play.Tank("bobby1").BigTankSkillObj.activeSelf));
            Play.Do("wait 4.1");
            Assert.False(Play.Tank("bobby1").BigTankSkillObj.activeSelf);
            bobby.Do("touch ObstancleItem bobby1 enter", "click SkillIco");
            // The obstacle skill spawns its object, and since its single use is spent the icon
            // leaves Bobby's screen.
            Assert.True(Play.Until(() => GameObject.Find("SkillObstacle(Clone)") != null));
            Assert.DoesNotContain("SkillIco", bobby.Screen);
        }
        server.Stop();
    }

    [Fact]
    public void MapEventsComeOnTheClockAndTheNuclearSkillCarriesTheSphere()
    {
        // With a 20 s match, the timed events follow one another: party time, falling stars that
        // make two Sun objects, then the reflector.
        var bobby = Play.Fight(0, out var server, 20);
        using (bobby)
        {
            Assert.Contains("FunnyInfo/Text: Text \"Party Time！！\"", Play.WaitFor("Party Time"));
            Assert.Contains("StateInfo/Text: Text \"星星落下来了\"", Play.WaitFor("星星落下来了"));
            Assert.Equal(2, System.Linq.Enumerable.Count(PlayerLoop.AllObjects(), o => o.name == "Sun(Clone)"));
            Assert.Contains("StateInfo/Text: Text \"反射物出现了\"", Play.WaitFor("反射物出现了"));
            Play.Do("touch Nuclear(Clone) alice1 enter");
            // The nuclear pickup shows its name with no use count.
            Assert.Contains("SkillIco/Text: Text \"核弹\"", Play.Screen);
            Play.Do("click SkillIco");
            Assert.Contains("StateInfo/Text: Text \"反射物被携带\"", Play.WaitFor("反射物被携带"));
            // Carrying the sphere sets speed to 3.5 and leaves no ammo.
            Assert.True(Play.Tank("alice1").nuclaerSphere.activeSelf);
            Assert.Equal(3.5f, Play.Tank("alice1").speed);
            Assert.Contains("alice1/UI/Info: Text \"子弹为空!\"", Play.Screen);
            Play.Do("touch Snow alice1 stay");
            // Snow cuts the carrier to 2, and neither leaving the snow nor taking the speed pickup
            // lifts speed above 3.5.
            Assert.Equal(2f, Play.Tank("alice1").speed);
            Play.Do("touch Snow alice1 exit", "touch SpeedItem alice1 enter");
            Assert.Equal(3.5f, Play.Tank("alice1").speed);
            Assert.Contains("SkillIco/Text: Text \"加速x3\"", Play.Screen);
            Assert.Contains("反射物被携带", bobby.WaitFor("反射物被携带"));
            // Bobby dies when he touches the carried sphere.
            Play.Do("touch alice1/nuclaerSphere bobby1 enter");
            Assert.True(Play.Until(() => Play.Tank("bobby1").hp <= 0));
        }
        server.Stop();
    }

    [Fact]
    public void HazardsAndZonesActOnTheirPlayers()
    {
        var bobby = Play.Fight(0, out var server);
        using (bobby)
        {
            Player alice = Play.Tank("alice1");
            Play.Do("collide Spikes alice1 enter", "touch Gear alice1 enter", "touch Gear alice1 stay", "collide Barrier alice1 enter");
            // The hits add up in order: 100 - 20 (spikes) - 1 (Gear enter) - 1 (Gear stay) - 5
            // (barrier) = 73.
            Assert.True(Play.Until(() => alice.hp == 100 - 20 - 1 - 1 - 5));
            Play.Do("touch Water alice1 enter");
            // Water takes 10 more, bringing hp to 63, and pushes the tank upward.
            Assert.True(Play.Until(() => alice.hp == 63));
            Assert.True(alice.GetComponent<Rigidbody>().velocity.y > 0);
            Play.Do("touch Snow alice1 stay");
            // Snow lowers speed to 3 while the tank stays in it, and leaving puts it back to 7.
            Assert.Equal(3f, alice.speed);
            Play.Do("touch Snow alice1 exit");
            Assert.Equal(7f, alice.speed);
            Play.Do("touch Zoom alice1 stay");
            // The Zoom zone shrinks the main camera's orthographic size to 5, and leaving brings
            // it back to 12.
            Assert.Equal(5f, Camera.main.orthographicSize);
            Play.Do("touch Zoom alice1 exit");
            Assert.Equal(12f, Camera.main.orthographicSize);
            Play.Do("touch alice1/SphereObj bobby1 enter");
            // Inside Alice's SphereObj, Bobby's first mesh moves to layer 12, and it returns to 13
            // when he leaves.
            Assert.Equal(12, Play.Tank("bobby1").Meshs[0].layer);
            Play.Do("touch alice1/SphereObj bobby1 exit");
            Assert.Equal(13, Play.Tank("bobby1").Meshs[0].layer);
            for (int i = 0; i < 2; i++)
            {
                Play.Do("button Fire down", "wait 0.4", "button Fire up", "touch Wall Bullet(Clone) enter", "wait 0.8");
                // The Wall survives one bullet and is gone after the second.
                Assert.Equal(i == 0, GameObject.Find("Wall") != null);
            }
            Play.Do("touch Abyss bobby1 enter");
            Assert.True(Play.Until(() => Play.Tank("bobby1").hp <= 0));
            // Leaving the main map's trigger kills the tank.
            Play.Do("touch " + GameObject.FindGameObjectWithTag("Map_Main").name + " alice1 exit");
            Assert.True(Play.Until(() => alice.hp <= 0));
        }
        server.Stop();
    }
}
