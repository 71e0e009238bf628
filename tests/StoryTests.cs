/*
 * Checks the dialogue and the order of the story's scenes. Lines type out over time, and clicks
 * finish and dismiss them. Each cutscene leads to its fight, which holds gameplay until its own
 * lines are done. Progress in EvolutionManager survives scene loads and raises boss HP, and the
 * final fight ends with an explosion, last lines and a quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class StoryTests
{
    [Fact]
    public void Lines_are_typed_then_a_click_finishes_and_a_second_dismisses()
    {
        Host.Start("Cutscene 1");
        // At 0.7 s the enemy line is partly typed: a non-empty start of the full line, but not all
        // of it.
        Do("wait 0.7");
        string typed = Text("EnemyText");
        Assert.NotEmpty(typed);
        Assert.StartsWith(typed, "Jak se cítíte?");
        Assert.NotEqual("Jak se cítíte?", typed);
        // The first click completes the line; the second clears it, and the player's reply starts
        // typing.
        Do("click");
        Do("wait 0.1");
        Assert.Equal("Jak se cítíte?", Text("EnemyText"));
        Do("click");
        Do("wait 0.2");
        Assert.Equal("", Text("EnemyText"));
        Assert.NotEqual("", Text("PlayerText"));
        Assert.NotEqual("Vůbec nevím, proč mě tady držíte, co jsem provedl?", Text("PlayerText"));
    }

    [Fact]
    public void Each_cutscene_loads_its_fight_which_opens_with_its_own_lines_while_gameplay_waits()
    {
        // Each entry is the expected start of fight n's first line, at index n - 1. The enemy and
        // player texts are joined because either may speak first.
        string[] fightLines = { "IUIFUWEUIFB@UIHFIEFE", "JIDJSUZSASADBSIVUUDIUJU.", "Tak už mi něco řekneš?", "Podle vašeho výrazu", "Slyšel jsem", "Bylo to krásné" };
        for (int n = 1; n <= 6; n++)
        {
            Host.Start("Cutscene " + n);
            ClickUntil(() => Scene() != "Cutscene " + n);
            Assert.Equal("fight " + n, Scene());
            Assert.False(Get<CharacterMovement>("Player").enabled);
            Assert.False(Get<CharacterAttack>("Player").enabled);
            // Waiting and then clicking completes the first line, so its whole start can be
            // compared.
            Do("wait 0.5");
            Do("click");
            Do("wait 0.1");
            Assert.StartsWith(fightLines[n - 1], Text("EnemyText") + Text("PlayerText"));
            ClickUntil(() => Get<CharacterMovement>("Player").enabled);
        }
    }

    [Fact]
    public void Progress_survives_scene_loads_and_sets_the_bosses_hp()
    {
        Host.Start("Menu");
        var manager = EvolutionManager.instance;
        Do("button New Game");
        // The same manager survives the scene load of New Game, and only one object carries its
        // name.
        Assert.True(manager == EvolutionManager.instance && manager != null);
        Assert.Single(Engine.objects, o => o.name == "EvolutionManager");
        Do("wait 0.7");
        Assert.StartsWith(Text("EnemyText"), "Jak se cítíte?");
        // One humanoid defeat raises Phase1 to 80 HP and the humanoid boss to 60 HP.
        manager.humanoidDefeated = 1;
        SceneManager.LoadScene("fight 1");
        // One frame lets the load take effect before the bosses are looked up.
        Engine.Frame();
        Assert.Equal(80, Get<Phase1>("Phase1").HP);
        SceneManager.LoadScene("fight 4");
        Engine.Frame();
        Assert.Equal(60, Get<EnemyAi>("Enemy").HP);
    }

    [Fact]
    public void Finale_explodes_thanks_says_the_last_lines_and_quits_five_seconds_later()
    {
        Fight("fight 6");
        var enemy = Get<EnemyAi>("Enemy");
        enemy.EnemyHit(enemy.HP);
        // The explosion draws at order 50 at first and is sent back to -50 once Thanks shows,
        // within 1.1 s.
        Assert.Equal(50, Get<SpriteRenderer>("Explosion").sortingOrder);
        Assert.True(Get<Animator>("Explosion").enabled);
        Assert.Equal("player dead", Get<SpriteRenderer>("Player").sprite.name);
        Do("wait 1.1");
        Assert.True(Get<SpriteRenderer>("Thanks").enabled);
        Assert.Equal(-50, Get<SpriteRenderer>("Explosion").sortingOrder);
        Do("wait 0.3");
        Assert.NotEmpty(Text("EnemyText"));
        Assert.StartsWith(Text("EnemyText"), "Uvědomil jsem si, že mě narozdíl od vás můžou opravit. Upsík dupsík.");
        ClickUntil(() => Text("EnemyText") == "A kdo je ticho teď?");
        Do("wait 0.1");
        Do("click");
        // Quit comes between 4.9 s and 5.2 s after the last click: not by 0.1 + 4.8, but by 0.1 +
        // 4.8 + 0.3.
        Do("wait 4.8");
        Assert.False(Engine.quit);
        Do("wait 0.3");
        Assert.True(Engine.quit);
    }
}
