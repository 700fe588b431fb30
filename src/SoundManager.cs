using UnityEngine;

// the game's sound effects: there is no audio output, so a played sound is only recorded
public class SoundManager : MonoBehaviour
{
	public const string KEY_SOUND_ON = "SOUND_ON";

	public bool isSoundOn = true;
	public enumSound lastPlayedSound = enumSound.NONE;
	public int playCount;

	int lastPlayFrame = -1;
	bool harvestSecond;

	void Awake()
	{
		Global.sound = this;
		isSoundOn = PlayerPrefs.GetInt(KEY_SOUND_ON, 1) == 1;
	}

	public void SetSoundOn(bool on)
	{
		isSoundOn = on;
		PlayerPrefs.SetInt(KEY_SOUND_ON, on ? 1 : 0);
		PlayerPrefs.Save();
	}

	// the same sound asked again in one frame (many items flying at once) plays once, unless important
	public void play(enumSound sound, bool important = false)
	{
		if (!isSoundOn || sound == enumSound.NONE)
		{
			return;
		}
		if (!important && sound == lastPlayedSound && Time.frameCount == lastPlayFrame)
		{
			return;
		}
		lastPlayedSound = sound;
		lastPlayFrame = Time.frameCount;
		playCount++;
	}

	public void playWatering()
	{
		play(enumSound.SFX_WaterSlash);
	}

	public void play_harvest()
	{
		harvestSecond = !harvestSecond;
		play(harvestSecond ? enumSound.SFX_harvest2 : enumSound.SFX_harvest1);
	}

	public void play_click_open()
	{
		play(enumSound.SFX_click_open);
	}

	public void play_click_open2()
	{
		play(enumSound.SFX_click_open2);
	}

	public void play_coin()
	{
		play(enumSound.SFX_coin);
	}

	public void play_PanelOpen()
	{
		play(enumSound.SFX_panelMove);
	}

	public void play_popup_open()
	{
		play(enumSound.SFX_popup_open);
	}

	public void play_popup_close()
	{
		play(enumSound.SFX_popup_close);
	}
}
