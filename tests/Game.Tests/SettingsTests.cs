/*
 * Presses the GameSettings switches the way a button's On Click would, through Press, and checks
 * the effect on AudioManager and the FPS text. Row 0 is music, row 1 is button sound effects and
 * row 2 is the FPS display. Each switch is the first child of its row.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Settings and sound: the switches turn music, sound effects and the FPS display off and on.</summary>
public class SettingsTests : SceneTest
{
    /// <summary>A switch's On Click: the switch shows its new state, then the settings apply its row.</summary>
    static ChangeSprite Press(GameSettings settings, int row)
    {
        // The ChangeSprite is toggled before RefreshAllSwitch runs, so the settings apply the
        // switch's new state rather than its old one.
        ChangeSprite sw = settings.transform.GetChild(row).GetChild(0).GetComponent<ChangeSprite>();
        sw.Press();
        settings.RefreshAllSwitch(row);
        return sw;
    }

    /// <summary>
    /// Button sounds are counted as playing AudioSources named One shot audio, the name Unity gives
    /// the objects AudioSource.PlayClipAtPoint creates.
    /// </summary>
    static int ButtonSounds() => Object.FindObjectsOfType<AudioSource>().Count(s => s.name == "One shot audio" && s.isPlaying);

    [Fact]
    public void TheSwitchesStopAndRestartTheMusicSilenceButtonsAndShowTheFPS()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        AudioManager audio = AudioManager._instance;
        GameSettings settings = Engine.Find("Canvas/Menu/功能/设置").GetComponent<GameSettings>();
        ButtonSE button = Engine.Find("Canvas/Handle/A").GetComponent<ButtonSE>();
        Assert.True(audio.bgmAS.isPlaying);

        ChangeSprite music = Press(settings, 0);
        Assert.Same(music.defaultSprite, music.GetComponent<Image>().sprite);
        Assert.False(audio.bgmAS.isPlaying);
        Assert.False(audio.bgsAS.isPlaying);
        // While music is off, PlayBGM must not start a new clip either.
        audio.PlayBGM(new AudioClip());
        Assert.False(audio.bgmAS.isPlaying);
        Press(settings, 0);
        Assert.Same(music.changeSprite, music.GetComponent<Image>().sprite);
        Assert.True(audio.bgmAS.isPlaying);

        button.OnPointerDown(new PointerEventData());
        Assert.Equal(1, ButtonSounds());
        // After 0.3 s the test expects the one-shot to have finished, so the count after muting
        // starts from zero.
        Engine.Run(0.3f);
        Assert.Equal(0, ButtonSounds());
        Press(settings, 1);
        button.OnPointerDown(new PointerEventData());
        Assert.Equal(0, ButtonSounds());

        Assert.False(settings.fpsT.gameObject.activeSelf);
        Press(settings, 2);
        // The FPS text starts hidden, and pressing row 2 shows it.
        Assert.True(settings.fpsT.gameObject.activeSelf);
    }
}
