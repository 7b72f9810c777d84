/*
 * Checks what happens when objects touch during a match: bullet hits and who they spare, shields,
 * death and respawn, pickups, and hits on the team targets. Each case starts a first-class fight,
 * pushes trigger contacts through Play.Do touch commands, and reads the results back from both
 * clients.
 */
using UnityEngine;
using Xunit;

public class ContactTests
{
    /// <summary>
    /// Fires one first-class round from this client's tank; returns its bullet.
    /// </summary>
    static string Shoot()
    {
        // Bullets are named by their clone name in touch commands, so only one should be alive
        // when the name is used.
        Play.Do("button Fire down", "wait 0.4", "button Fire up");
        return "Bullet(Clone)";
    }

    [Fact]
    public void ABulletHitsAnEnemyOnceNeverItsShooterOrATeammateAndAShieldHalvesIt()
    {
        var bobby = Play.Fight(0, out var server);
        using (bobby)
        {
            string bullet = Shoot();
            // A bullet touching its own shooter does no damage.
            Play.Do("touch " + bullet + " alice1 enter");
            // Moving Bobby to Red for a moment makes him Alice's teammate, so the hit leaves his
            // hp at 100.
            Play.Tank("bobby1").playerCamp = Player.PlayerCamp.Red;
            Play.Do("touch " + bullet + " bobby1 enter", "wait 0.8");
            Assert.Equal(100f, Play.Tank("bobby1").hp);
            Play.Tank("bobby1").playerCamp = Player.PlayerCamp.Blue;
            bullet = Shoot();
            Play.Do("touch " + bullet + " bobby1 enter");
            // An enemy hit takes 25 hp (100 → 75), Bobby's own HP bar shows 0.75, and the bullet
            // is destroyed.
            Assert.True(Play.Until(() => Play.Tank("bobby1").hp == 75f));
            Assert.Contains("bobby1/UI/HpSlider: Slider 0.75", bobby.WaitFor("HpSlider: Slider 0.75"));
            Assert.Null(GameObject.Find(bullet));
            // The shield pickup shows three uses, and clicking the icon raises the shield.
            bobby.Do("touch SheidItem bobby1 enter");
            Assert.Contains("SkillIco/Text: Text \"盾牌x3\"", bobby.WaitFor("盾牌x3"));
            bobby.Do("click SkillIco");
            Assert.True(Play.Until(() => Play.Tank("bobby1").isSheid));
            Play.Do("wait 1");
            bullet = Shoot();
            Play.Do("touch " + bullet + " bobby1 enter");
            // With the shield up the 25 damage is halved: 75 - 12.5 = 62.5.
            Assert.True(Play.Until(() => Play.Tank("bobby1").hp == 62.5f));
        }
        server.Stop();
    }

    [Fact]
    public void ADeadTankCountsDownAndRespawnsAtItsTeamsPoint()
    {
        var bobby = Play.Fight(0, out var server);
        using (bobby)
        {
            // Four 25-point hits from Bobby bring Alice from 100 to 0; the jump skill used before
            // the last hit is cleared by the respawn checked below.
            for (int i = 0; i < 4; i++)
            {
                if (i == 3)
                {
                    Play.Do("touch JumpItem alice1 enter", "click SkillIco");
                }
                bobby.Do("button Fire down", "wait 0.4", "button Fire up", "touch Bullet(Clone) alice1 enter", "wait 0.8");
            }
            Assert.True(Play.Until(() => Play.Tank("alice1").hp <= 0));
            // While dead Alice cannot fire, the respawn timer starts at 10 and the death count
            // reads 1.
            Assert.False(GameObject.Find("Fire").GetComponent<EasyButton>().enable);
            Assert.Contains("DiePanel/DieTimer: Text \"10\"", Play.Screen);
            Assert.Contains("DiePanel/DieNum: Text \"1\"", Play.Screen);
            // A further hit on the wreck, then one on Bobby that comes back after it.
            Play.Do("touch Gear alice1 enter", "touch Gear bobby1 enter");
            // A Gear touch takes 1 hp, so Bobby's 99 shows the touches were handled while Alice's
            // death count stayed at 1.
            Assert.True(Play.Until(() => Play.Tank("bobby1").hp == 99f));
            Assert.Contains("DiePanel/DieNum: Text \"1\"", Play.Screen);
            Play.Do("wait 2.1");
            // Alice is still hidden 2.1 s later; the test then polls until she comes back.
            Assert.False(Play.Tank("alice1").gameObject.activeSelf);
            Assert.True(Play.Until(() => Play.Tank("alice1").gameObject.activeSelf));
            Map map = GameObject.FindGameObjectWithTag("Map_Main").GetComponent<Map>();
            Assert.Equal(100f, Play.Tank("alice1").hp);
            // Alice comes back at full hp with 30 rounds and firing enabled, at her team's spawn
            // point to within two decimals.
            Assert.Equal(map.RedSpawnTransform.GetChild(0).GetChild(0).position.z, Play.Tank("alice1").transform.position.z, 2);
            Assert.DoesNotContain("DiePanel", Play.Screen);
            Assert.Contains("alice1/UI/AmmoInfo: Text \"30\"", Play.Screen);
            Assert.True(GameObject.Find("Fire").GetComponent<EasyButton>().enable);
            // After the respawn the jump skill works again from scratch.
            SkillSystem._instance.Init(Skill.Jump);
            Play.Do("click SkillIco");
            Assert.True(Play.Tank("alice1").PlaneObj.activeSelf);
        }
        server.Stop();
    }

    [Fact]
    public void PickupsGrantTheirSkillOnceAndTheIconUsesIt()
    {
        var bobby = Play.Fight(0, out var server);
        using (bobby)
        {
            // Each pickup is paired by index with its icon text of skill name and use count.
            string[] items = { "SpeedItem", "MultFireItem", "BigTankItem", "JumpItem", "ObstancleItem", "SheidItem", "LandmineItem" };
            string[] shown = { "加速x3", "变身x2", "视野x3", "跳跃x3", "雪人x1", "盾牌x3", "火堆x3" };
            for (int i = 0; i < items.Length; i++)
            {
                Play.Do("touch " + items[i] + " alice1 enter");
                Assert.Contains("SkillIco/Text: Text \"" + shown[i] + "\"", Play.Screen);
                // Touching the same pickup again leaves the icon text unchanged, so uses do not
                // pile up.
                Play.Do("touch " + items[i] + " alice1 enter");
                Assert.Contains(shown[i], Play.Screen);
            }
            // The last pickup, the landmine, places a SkillLand object on use and drops the count
            // from 3 to 2.
            Play.Do("click SkillIco");
            Assert.Contains("SkillIco/Text: Text \"火堆x2\"", Play.Screen);
            Assert.True(Play.Until(() => GameObject.Find("SkillLand(Clone)") != null));
            // A click during the cooldown does nothing, and after 5.1 s the next click uses one
            // more.
            Play.Do("click SkillIco");
            Assert.Contains("火堆x2", Play.Screen);
            Play.Do("wait 5.1", "click SkillIco");
            Assert.Contains("SkillIco/Text: Text \"火堆x1\"", Play.Screen);
        }
        server.Stop();
    }

    [Fact]
    public void HittingATargetShowsWhoseItIsAndDestroyingItEndsTheMatch()
    {
        // The trailing arguments keep the 60 s match, leave the option empty and add 1.5f.
        var bobby = Play.Fight(0, out var server, 60, null, 1.5f);
        using (bobby)
        {
            // Bobby hitting Red's target makes Alice's client warn that her target is under
            // attack.
            bobby.Do("button Fire down", "wait 0.4", "button Fire up", "touch Bullet(Clone) RedBoss(Clone) enter");
            Assert.Contains("ShowInfo: Text \"目标点正遭受攻击\"", Play.WaitFor("目标点正遭受攻击"));
            Play.Do("wait 3");
            // Alice's hit on Blue's target shows the hit message to her, lowers that target's
            // slider and warns Bobby.
            Play.Do("touch " + Shoot() + " BlueBoss(Clone) enter");
            Assert.Contains("ShowInfo: Text \"正中目标点\"", Play.WaitFor("正中目标点"));
            Assert.True(Play.Until(() => GameObject.Find("BlueBoss(Clone)").GetComponent<BlueBoss>().hpSlider.value < 1f));
            Assert.Contains("ShowInfo: Text \"目标点正遭受攻击\"", bobby.WaitFor("目标点正遭受攻击"));
            Play.Do("wait 2.5");
            // A second hit 2.5 s later destroys Blue's target, so Alice wins and Bobby is told
            // that his target is gone.
            Play.Do("touch " + Shoot() + " BlueBoss(Clone) enter");
            Assert.Contains("WinTeam/ContentText: Text \"胜利\"", Play.WaitFor("坚持住了"));
            Assert.Contains("BattleInfo/ContentText: Text \"你们的目标点消失了\"", bobby.WaitFor("消失了"));
        }
        server.Stop();
    }
}
