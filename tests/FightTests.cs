/*
 * Plays fights as a player would. Each test loads a fight with Play.Fight, which clicks through
 * the opening lines until the player can move. It then steers the game with Do commands for held
 * keys, presses, clicks and waits, or with Until, which runs frames until a condition holds.
 * Assertions read the player's transform and its movement and attack components, the boss's HP and
 * flags, on-screen texts and the active scene. Some tests set boss or progress fields directly to
 * reach a case quickly.
 */
using UnityEngine;
using Xunit;
using static Play;

public class FightTests
{
    [Fact]
    public void Holding_a_or_d_runs_turns_the_sprite_and_mirrors_the_strike_point()
    {
        // Removing Phase1 leaves the player alone, so only the keys move it.
        Fight("fight 1", withBoss: false);
        var sprite = Get<SpriteRenderer>("Player");
        Do("hold D");
        Do("wait 0.2");
        // Both directions are measured against x = -2, a mark each 0.2 s run must pass.
        Assert.True(Player().position.x > -2);
        Assert.True(sprite.flipX);
        // The strike point's local x follows facing: it is positive while the sprite is flipped
        // and negative while it is not.
        Assert.True(Get<Transform>("AttackPos").localPosition.x > 0);
        // D is released first, so only A is held during the second run.
        Do("release D");
        Do("hold A");
        Do("wait 0.2");
        Assert.True(Player().position.x < -2);
        Assert.False(sprite.flipX);
        Assert.True(Get<Transform>("AttackPos").localPosition.x < 0);
    }

    [Fact]
    public void Space_jumps_once_a_press_just_before_landing_still_jumps_and_the_ground_check_lands()
    {
        Fight("fight 1", withBoss: false);
        var movement = Get<CharacterMovement>("Player");
        Do("key Space");
        Do("wait 0.5");
        // Half a second after the press, the player is above y = 3 and airborne.
        Assert.True(Player().position.y > 3);
        Assert.False(movement.onGround);
        // This press comes while airborne. The asserts only require a landing within 2.1 s at y =
        // 1, compared to two decimals.
        Do("key Space");
        Do("wait 2.1");
        Assert.True(movement.onGround);
        Assert.Equal(1, Player().position.y, 2);
        Do("key Space");
        Do("wait 1.85");
        // This press comes 1.85 s after the previous one, just before landing. A height above 2
        // another 0.4 s later means it turned into a new jump.
        Do("key Space");
        Do("wait 0.4");
        Assert.True(Player().position.y > 2);
        Do("wait 3");
        Assert.True(movement.onGround);
    }

    [Fact]
    public void Dash_is_invincible_and_returns_after_the_cooldown_once_grounded()
    {
        Fight("fight 1", withBoss: false);
        var movement = Get<CharacterMovement>("Player");
        var attack = Get<CharacterAttack>("Player");
        // A single dash makes the player invincible at 0.1 s but no longer at 0.3 s, by which time
        // it is past x = -1.5.
        Do("key LeftShift");
        Do("wait 0.1");
        Assert.True(attack.invincible);
        Do("wait 0.2");
        Assert.False(attack.invincible);
        Assert.True(Player().position.x > -1.5);
        float x = Player().position.x;
        // The dash is still on cooldown and Space starts a jump. An unchanged x, to two decimals,
        // 1.9 s later shows that no dash happened.
        Do("key LeftShift");
        Do("key Space");
        Do("wait 1.9");
        Assert.Equal(x, Player().position.x, 2);
        // The cooldown has run out, but canDash stays false while airborne and is true 0.5 s
        // later.
        Assert.True(movement.timeDashReady);
        Assert.False(movement.canDash);
        Do("wait 0.5");
        Assert.True(movement.canDash);
        Do("key LeftShift");
        Do("wait 0.3");
        // This dash covers more than 3 units in 0.3 s.
        Assert.True(Player().position.x > x + 3);
        Do("wait 2.5");
        // Dashes right after a hit of 10, then checks invincibility 0.3 s in.
        attack.GetHit(10);
        Do("key LeftShift");
        Do("wait 0.3");
        Assert.True(attack.invincible);
    }

    [Fact]
    public void A_click_strikes_the_boss_in_front_for_five_with_a_cooldown()
    {
        Fight("fight 4");
        var enemy = Get<EnemyAi>("Enemy");
        // Runs up to 30 s of frames until the boss is within its own attack distance, so a strike
        // can reach it.
        Assert.True(Until(() => enemy.distanceToPlayer <= enemy.distanceToAttack));
        Do("click");
        // A landed strike takes 5, so HP goes from 30 to 25.
        Assert.Equal(25, enemy.HP);
        // A click 1 s after a hit does nothing, but one 1.5 s after it lands, so the strike
        // cooldown lies between 1 s and 1.5 s.
        Do("wait 1");
        Do("click");
        Assert.Equal(25, enemy.HP);
        Do("wait 0.5");
        Do("click");
        Assert.Equal(20, enemy.HP);
    }

    [Fact]
    public void A_strike_misses_a_boss_behind_or_of_another_name()
    {
        Fight("fight 4");
        var enemy = Get<EnemyAi>("Enemy");
        Assert.True(Until(() => enemy.distanceToPlayer <= enemy.distanceToAttack));
        // Holding A faces the player away from the boss, so this strike misses and HP stays 30.
        Do("hold A");
        Do("click");
        Do("release A");
        Assert.Equal(30, enemy.HP);
        Do("wait 1.5");
        Do("hold D");
        Do("click");
        Do("release D");
        Assert.Equal(25, enemy.HP);
        // After the rename, the same boss in front is no longer struck, so the strike picks its
        // target by name.
        enemy.name = "Boss";
        Do("wait 1.5");
        Do("click");
        Assert.Equal(25, enemy.HP);
    }

    [Fact]
    public void A_hit_blips_ignores_hits_while_invincible_and_the_fatal_one_reloads_the_fight()
    {
        Fight("fight 1", withBoss: false);
        var attack = Get<CharacterAttack>("Player");
        var gameOver = Get<SpriteRenderer>("Gameover");
        attack.GetHit(10);
        Do("wait 0.1");
        Assert.Equal(attack.invincibleColor, attack.spriteRenderer.color);
        Do("wait 0.25");
        Assert.Equal(attack.baseColor, attack.spriteRenderer.color);
        attack.GetHit(10);
        Do("wait 2");
        attack.GetHit(10);
        Assert.False(gameOver.enabled);
        Do("wait 2.1");
        attack.GetHit(10);
        Assert.True(gameOver.enabled);
        Assert.Equal("player dead", attack.spriteRenderer.sprite.name);
        Assert.False(Get<CharacterMovement>("Player").enabled);
        Do("wait 3.1");
        Assert.Equal("fight 1", Scene());
        Assert.False(Get<SpriteRenderer>("Gameover").enabled);
    }

    [Fact]
    public void Phase1_walks_to_the_player_warns_rushes_hurts_and_turns_at_the_wall()
    {
        Fight("fight 1");
        var phase1 = Get<Phase1>("Phase1");
        var body = phase1.GetComponent<Rigidbody2D>();
        var sprite = phase1.GetComponent<SpriteRenderer>();
        // With the rush off, Phase1 only walks toward the player, who is moved to x = -10.
        phase1.rushReady = false;
        Player().position = new Vector3(-10, 1);
        Assert.True(Until(() => phase1.distanceToPlayer <= phase1.distanceToAttack));
        Assert.False(sprite.flipX);
        phase1.rushReady = true;
        // Re-enabling the rush must bring the warning text and the rush sprite.
        Assert.True(Until(() => Text("WarningText").StartsWith("Pozor bude přejíždět")));
        Assert.Equal(phase1.rushSprite, sprite.sprite);
        // Stops at the first rightward velocity or at the end of the attack. Because the attack is
        // still running, the rush turned during it.
        Assert.True(Until(() => body.linearVelocityX > 0 || !phase1.isAttacking));
        Assert.True(phase1.isAttacking);
        Assert.True(phase1.characterAttack.invincible);
        Assert.True(Until(() => !phase1.isAttacking));
        Assert.Equal(phase1.normalSprite, sprite.sprite);
    }

    [Fact]
    public void EnemyAi_walks_punches_close_and_fires_the_laser_at_range_after_its_start_cooldown()
    {
        Fight("fight 4");
        var enemy = Get<EnemyAi>("Enemy");
        float start = enemy.transform.position.x;
        Assert.True(Until(() => Text("WarningText").StartsWith("Pozor! Pěst")));
        Assert.True(enemy.transform.position.x < start);
        Assert.True(Until(() => enemy.Line.enabled));
        Assert.Equal(Color.mediumVioletRed, enemy.Line.startColor);
        // Throughout these tests, the player's invincibility is the sign that a hit landed.
        Assert.True(Get<CharacterAttack>("Player").invincible);
        Assert.False(enemy.laserReady);
        // Punches deal nothing from here on, so the player lives until the laser is ready.
        enemy.fistDamage = 0;
        Assert.True(Until(() => enemy.laserReady));
        // Puts the player 12 units left of the boss, at laser range.
        Player().position = new Vector3(enemy.transform.position.x - 12, 1);
        Assert.True(Until(() => Text("WarningText").StartsWith("Pozor! lejzr")));
        // The laser must end the game within 8 s of frames.
        Assert.True(Until(() => Get<SpriteRenderer>("Gameover").enabled, 8));
        Assert.Equal(Color.blue, enemy.Line.startColor);
    }

    [Fact]
    public void Defeats_make_the_first_rush_or_punch_fatal_and_the_punch_unwarned()
    {
        Fight("fight 1");
        // One earlier defeat, set after the fight has started, makes the first rush hit fatal:
        // invincibility and game over are seen together.
        EvolutionManager.instance.phase1Defeated = 1;
        Assert.True(Until(() => Get<CharacterAttack>("Player").invincible));
        Assert.True(Get<SpriteRenderer>("Gameover").enabled);

        Fight("fight 4");
        // With two humanoid defeats, the warning text is still empty when the line or a warning
        // first appears, so the punch comes unannounced and is fatal.
        EvolutionManager.instance.humanoidDefeated = 2;
        var enemy = Get<EnemyAi>("Enemy");
        Assert.True(Until(() => enemy.Line.enabled || Text("WarningText") != ""));
        Assert.Equal("", Text("WarningText"));
        Assert.True(Until(() => Get<CharacterAttack>("Player").invincible));
        Assert.True(Get<SpriteRenderer>("Gameover").enabled);
    }

    [Fact]
    public void Each_boss_death_shows_its_cadaver_counts_and_loads_the_next_cutscene()
    {
        for (int n = 1; n <= 5; n++)
        {
            Fight("fight " + n);
            // Fights 1 to 3 hold Phase1 and fights 4 and 5 hold EnemyAi; dynamic lets one loop
            // call the members both have.
            dynamic boss = n <= 3 ? Get<Phase1>("Phase1") : Get<EnemyAi>("Enemy");
            // Hitting for the full HP kills the boss in one call.
            boss.EnemyHit(boss.HP);
            Assert.True(boss.cadaver.activeInHierarchy);
            // A count of 1 is expected in every round, so each fresh fight starts with no defeat
            // of that kind counted.
            Assert.Equal(1, n <= 3 ? EvolutionManager.instance.phase1Defeated : EvolutionManager.instance.humanoidDefeated);
            // The next cutscene must load within 3 s, so fight 5 leads to Cutscene 6.
            Assert.True(Until(() => Scene() != "fight " + n, 3));
            Assert.Equal("Cutscene " + (n + 1), Scene());
        }
    }
}
