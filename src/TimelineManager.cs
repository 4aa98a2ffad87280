/*
 * Runs the playback bar for a volumetric sequence played by one of two plugins: the 4DR plugin
 * when it is initialized, otherwise the 4DS plugin. Each frame, Update reads that plugin's current
 * frame, frame count and frame rate to fill the progress bar and the time label. It also spins the
 * camera's parent until the user clicks or the download bar hides, then enables the
 * TrackballPhysic orbit control once. The UI handlers use the same plugin choice and pick day or
 * night button sprites from the ToggleDarkLightScene flag. Start must run first, since it caches
 * the components every other method uses.
 */
using UnityEngine;
using TMPro;
using System.Diagnostics;
using UnityEngine.UI;
using unity4dv;
using ProgressBar;
using Ookii.Dialogs;
using DG.Tweening;

public class TimelineManager : MonoBehaviour
{
	public UnityEngine.RectTransform _timelineUI;
	public UnityEngine.RectTransform _progressBarUI;
	/// <summary>
	/// Its Value is a percentage from 0 to 100: the current frame divided by the frame count.
	/// </summary>
	ProgressBarBehaviour _timelineScript;

	public Transform _sequence4DR;
	FDVUnityPlugin _plugin4DR;    //Used to control the playback of the 4DR sequence.

	public Transform _sequence4DS;
	Plugin4DS _plugin4DS;

	public Transform _mainCamera;
	Transform _cameraParent;
	/// <summary>
	/// These three flags only ever change from false to true. Once either of the first two is set,
	/// the intro spin stops, and _animOver makes sure TrackballPhysic is enabled only once.
	/// </summary>
	bool _interactionned;
	bool _downloaded;
	bool _animOver;

	bool _isFullScreen;
	bool _displayTime = true;
	bool _isTextured = true;
	/// <summary>
	/// Holds the windowed width and height saved when entering full screen, so leaving full screen
	/// can restore them.
	/// </summary>
	Resolution _currentResolution;


	public ToggleDarkLightScene CSI;
	public RectTransform _playPauseButton;
	public Sprite _playDaySprite;
	public Sprite _playNightSprite;
	public Sprite _pauseDaySprite;
	public Sprite _pauseNightSprite;
	/// <summary>
	/// Records whether either plugin was playing when a timeline drag began, so playback can resume
	/// when the drag ends.
	/// </summary>
	bool _playingState;

	public RectTransform _timeTextUI;
	Text _timeText;

	public RectTransform _fullScreenButton;
	public Sprite _fullScreenSprite;
	public Sprite _winScreenSprite;

	public RectTransform _settingsPanel;
	public RectTransform _texturedToggle;
	public RectTransform _shadedToggled;
	/// <summary>
	/// Cached in Start, before any material swap, so the textured toggle can put them back after
	/// the shaded material has replaced them.
	/// </summary>
	Material _materialSequence4DRTexture;
	Material _materialSequence4DSTexture;
	public Material _materialSequenceShaded;

	public RectTransform _volumePanel;
	public RectTransform _volumeButton;
	public Sprite _volumeOnSprite;
	public Sprite _volumeOffSprite;

	public RectTransform _fakeButton;

	public RectTransform _timeCursor;
	Text _timeCursorText;

	void Start()
	{
		_timelineScript = _timelineUI.GetComponent<ProgressBarBehaviour>();

		_plugin4DR = _sequence4DR.GetComponent<FDVUnityPlugin>();
		_plugin4DS = _sequence4DS.GetComponent<Plugin4DS>();
		_timeText = _timeTextUI.GetComponent<Text>();
		_timeCursorText = _timeCursor.GetChild(0).GetComponent<Text>();

		_materialSequence4DRTexture = _sequence4DR.GetComponent<MeshRenderer>().sharedMaterial;
		_materialSequence4DSTexture = _sequence4DS.GetComponent<MeshRenderer>().sharedMaterial;

		_cameraParent = _mainCamera.parent;
		// The orbit control starts disabled so it does not fight the automatic spin in Update.
		_mainCamera.GetComponent<TrackballPhysic>().enabled = false;

	}

	void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			PlayPause();
		}
	}

	void Update()
	{
		// These defaults keep the division valid when neither plugin is initialized: frame 0 of 1
		// at 30 fps gives 0 % and a time of 0.
		int currentFrame = 0;
		int sequenceNbFrames = 1;
		float frameRate = 30.0f;
		if (_plugin4DR._isInitialized)
		{
			currentFrame = _plugin4DR.GetCurrentFrame();
			sequenceNbFrames = _plugin4DR.GetSequenceNbFrames();
			frameRate = _plugin4DR.GetFrameRate();
		}
		else if(_plugin4DS.IsInitialized)
		{
			currentFrame = _plugin4DS.CurrentFrame;
			sequenceNbFrames = _plugin4DS.SequenceNbOfFrames;
			frameRate = _plugin4DS.Framerate;
		}
		// For example, frame 45 of 300 gives 15.
		_timelineScript.Value = currentFrame/(float)sequenceNbFrames*100;

		// For example, frame 45 at 30 fps gives 1.5 seconds.
		float currentTime = currentFrame / frameRate;
		if (_displayTime)
		{
			// Pads to two digits before the separator, e.g. 1.5 shows as "01:50": "F" gives two
			// decimals, and the culture's decimal separator becomes a colon.
			if (currentTime < 10)
			{
				_timeText.text = "0" + currentTime.ToString("F").Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ":");
			}
			else
			{
				_timeText.text = currentTime.ToString("F").Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ":");
			}
		}
		else
		{
			// Frame mode pads to five digits, so frame 45 shows as "00045".
			_timeText.text = currentFrame.ToString("00000");
		}
		_timeCursorText.text = _displayTime ? _timeText.text : currentFrame.ToString("00000");



		// A left mouse press anywhere on screen counts as interaction.
		if(!_interactionned && Input.GetMouseButton(0))
		{
			_interactionned = true;
		}
		// The download counts as finished once the progress bar object is inactive.
		if (!_downloaded && !_progressBarUI.gameObject.activeSelf)
		{
			_downloaded = true;
		}
		if (!_interactionned && !_downloaded)
		{
			Rotator();
		}
		else
		{
			if (!_animOver)
			{
				_mainCamera.GetComponent<TrackballPhysic>().enabled = true;
				_animOver = true;
			}
		}
	}

	/// <summary>
	/// Toggles the active plugin and updates the bar at once. While playing, the button shows the
	/// pause sprite, and while paused the play sprite, using the night version when DarkmodeFlag is
	/// true. Each return only skips the day-sprite assignment.
	/// </summary>
	public void PlayPause()
	{
		if (_plugin4DR._isInitialized)
		{
			_plugin4DR.Play(!_plugin4DR.IsPlaying());
			_timelineScript.Value = _plugin4DR.GetCurrentFrame()/ (float)_plugin4DR.GetSequenceNbFrames()*100;

			if (_plugin4DR.IsPlaying())
			{
				if (CSI.DarkmodeFlag)
				{
					_playPauseButton.GetComponent<Image>().sprite=_pauseNightSprite;
					return;
                }
				_playPauseButton.GetComponent<Image>().sprite=_pauseDaySprite;
			}
			else
			{
				if (CSI.DarkmodeFlag)
				{
					_playPauseButton.GetComponent<Image>().sprite = _playNightSprite;
					return;
				}
				_playPauseButton.GetComponent<Image>().sprite = _playDaySprite;
			}
		}
		else
		{
			// This branch runs whenever 4DR is not initialized, without checking the 4DS plugin.
			_plugin4DS.Play(!_plugin4DS.IsPlaying);
			_timelineScript.Value = _plugin4DS.CurrentFrame / (float)_plugin4DS.SequenceNbOfFrames * 100;
			
			if (_plugin4DS.IsPlaying)
			{
				if (CSI.DarkmodeFlag)
				{
					_playPauseButton.GetComponent<Image>().sprite = _pauseNightSprite;
					return;
				}
				_playPauseButton.GetComponent<Image>().sprite = _pauseDaySprite;
			}
			else
			{
				if (CSI.DarkmodeFlag)
				{
					_playPauseButton.GetComponent<Image>().sprite = _playNightSprite;
					return;
				}
				_playPauseButton.GetComponent<Image>().sprite = _playDaySprite;
			}
		}
	}

	/// <summary>
	/// Pauses playback, then moves one frame forward, so the button always switches to the play
	/// sprite. Frames past the end are left to the plugin's GotoFrame to handle.
	/// </summary>
	public void NextFrame()
	{
		if (_plugin4DR._isInitialized)
		{
			_plugin4DR.Play(false);
			_plugin4DR.GotoFrame(_plugin4DR.GetCurrentFrame() + 1);
			_timelineScript.Value = _plugin4DR.GetCurrentFrame() / (float)_plugin4DR.GetSequenceNbFrames() * 100;
		}
		else
		{
			_plugin4DS.Play(false);
			_plugin4DS.GotoFrame(_plugin4DS.CurrentFrame + 1);
			_timelineScript.Value = _plugin4DS.CurrentFrame / (float)_plugin4DS.SequenceNbOfFrames * 100;
		}
		if (CSI.DarkmodeFlag)
		{
			_playPauseButton.GetComponent<Image>().sprite = _playNightSprite;
		}
		else
		{
			_playPauseButton.GetComponent<Image>().sprite = _playDaySprite;
		}

	}
		/// <summary>
		/// Does the same as NextFrame, but moves one frame backward.
		/// </summary>
		public void PreviousFrame()
	{
		if (_plugin4DR._isInitialized)
		{
			_plugin4DR.Play(false);
			_plugin4DR.GotoFrame(_plugin4DR.GetCurrentFrame() - 1);
			_timelineScript.Value = _plugin4DR.GetCurrentFrame() / (float)_plugin4DR.GetSequenceNbFrames() * 100;
		}
		else
		{
			_plugin4DS.Play(false);
			_plugin4DS.GotoFrame(_plugin4DS.CurrentFrame - 1);
			_timelineScript.Value = _plugin4DS.CurrentFrame / (float)_plugin4DS.SequenceNbOfFrames * 100;
		}
		if (CSI.DarkmodeFlag)
		{
			_playPauseButton.GetComponent<Image>().sprite = _playNightSprite;
		}
		else
		{
			_playPauseButton.GetComponent<Image>().sprite = _playDaySprite;
		}
	}

	public void OnPointerDownOnTimeline()
	{
		_mainCamera.GetComponent<TrackballPhysic>().enabled = false;
		// The states of both plugins are combined with OR, so playback resumes after the drag if
		// either plugin was playing.
		_playingState = _plugin4DR.IsPlaying() || _plugin4DS.IsPlaying;

		_timeCursor.gameObject.SetActive(true);

		// Seeks straight away, so a click without any drag still jumps to the clicked point.
		OnDragOnTimeline();
	}

	public void OnDragOnTimeline()
	{
		// Pauses both plugins, whichever one is active, so playback does not move the position
		// while the user scrubs.
		_plugin4DR.Play(false);
		_plugin4DS.Play(false);
		Vector2 mousePosition = Input.mousePosition;
		// Finds the bar's left edge as its center x minus half its width.
		float blockStart = _timelineUI.transform.position.x - _timelineUI.rect.width / 2f;
		// For example, with a center of 500 and a width of 400, the start is 300, so a mouse x of
		// 400 gives 0.25.
		float mousePositionProjectedOnBlock = (mousePosition.x - blockStart) / _timelineUI.rect.width;
		if (mousePositionProjectedOnBlock > 1.0f)
		{
			mousePositionProjectedOnBlock = 1.0f;
		}
		if (mousePositionProjectedOnBlock < 0.0f)
		{
			mousePositionProjectedOnBlock = 0.0f;
		}
		int frameSelected;
		if (_plugin4DR._isInitialized)
		{
			// Maps 0 to 1 onto frames 0 to N-1, cutting off any fraction. For example, 0.25 with
			// 301 frames gives frame 75.
			frameSelected = (int)(mousePositionProjectedOnBlock * (_plugin4DR.GetSequenceNbFrames()-1));
		}
		else
		{
			frameSelected = (int)(mousePositionProjectedOnBlock * (_plugin4DS.SequenceNbOfFrames-1));
		}

		// The cursor's x is clamped to the same span, so the cursor never leaves the bar.
		float mousePosX = Input.mousePosition.x;
		if (mousePosX < blockStart) {
			mousePosX = blockStart;
		}
		else if (mousePosX > blockStart + _timelineUI.rect.width) {
			mousePosX = blockStart + _timelineUI.rect.width;
		}

		_timeCursor.position = new Vector3(mousePosX, _timelineUI.position.y+10, _timeCursor.position.z);

		if (_plugin4DR._isInitialized)
		{
			_plugin4DR.GotoFrame(frameSelected);
		}
		else
		{
			_plugin4DS.GotoFrame(frameSelected);
		}

	}

	/// <summary>
	/// Re-enables the orbit control, restores the playing state saved at pointer-down, and hides
	/// the cursor.
	/// </summary>
	public void OnDragOnTimelineEnd()
	{
		_mainCamera.GetComponent<TrackballPhysic>().enabled = true;
		if (_plugin4DR._isInitialized)
		{
			_plugin4DR.Play(_playingState);
		}
		else
		{
			_plugin4DS.Play(_playingState);
		}
		_timeCursor.gameObject.SetActive(false);

	}

	public void OnProgressComplete()
	{
		UnityEngine.Debug.Log("TOTOTO");
	}

	public void OnButtonFullScreenClicked()
	{
		if (_isFullScreen)
		{
			// Leaving full screen restores the saved window size.
			Screen.SetResolution(_currentResolution.width, _currentResolution.height, false);
			_fullScreenButton.GetComponent<Image>().sprite = _fullScreenSprite;
		}
		else
		{
			// Entering full screen saves the window size first, then switches to the display's
			// full resolution.
			_currentResolution.width = Screen.width;
			_currentResolution.height = Screen.height;
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
			_fullScreenButton.GetComponent<Image>().sprite = _winScreenSprite;
		}
		// The button sprite shows the action that the next click will perform.
		_isFullScreen = !_isFullScreen;
	}

	public void OnPointerClickOnTimecode()
	{
		// Update reads this on every frame, so the time label changes at once.
		_displayTime = !_displayTime;
	}

	public void OnButtonSettingsClicked()
	{
		_settingsPanel.gameObject.SetActive(!_settingsPanel.gameObject.activeSelf);
		// The overlay button is always shown, even when the settings panel closes. Clicking the
		// overlay closes both panels.
		_fakeButton.gameObject.SetActive(true);
	}

	public void OnToggleTexturedClicked()
	{
		// Acts only when switching from shaded to textured. It restores the cached material on the
		// renderer whose plugin has _sequenceName set, otherwise on the 4DS renderer, and then
		// advances one frame.
		if (!_isTextured)
		{
			_isTextured = true;
			if (_plugin4DR._sequenceName != "")
			{
				_sequence4DR.GetComponent<MeshRenderer>().material = _materialSequence4DRTexture;
				_plugin4DR.GotoFrame(_plugin4DR.GetCurrentFrame() + 1);
			}
			else
			{
				_sequence4DS.GetComponent<MeshRenderer>().material = _materialSequence4DSTexture;
				_plugin4DS.GotoFrame(_plugin4DS.CurrentFrame + 1);
			}
		}
	}

	public void OnToggleShadedClicked()
	{
		// Acts only when switching from textured to shaded. It uses the same renderer choice as
		// OnToggleTexturedClicked but does not step a frame.
		if (_isTextured)
		{
			_isTextured = false;
			if (_plugin4DR._sequenceName != "")
			{
				_sequence4DR.GetComponent<MeshRenderer>().material = _materialSequenceShaded;
				
			}
			else
			{
				_sequence4DS.GetComponent<MeshRenderer>().material = _materialSequenceShaded;
			}			
		}
	}

	public void OnButtonVolumeClicked()
	{
		_volumePanel.gameObject.SetActive(!_volumePanel.gameObject.activeSelf);
	}

	public void OnSliderVolumeChanged()
	{
		// Shows the volume-off sprite only when the slider is at exactly 0.
		if (_volumePanel.GetChild(0).GetComponent<Slider>().value == 0)
		{
			_volumeButton.GetComponent<Image>().sprite = _volumeOffSprite;
		}
		else
		{
			_volumeButton.GetComponent<Image>().sprite = _volumeOnSprite;
		}
	}

	public void OnPointerDownOnVolume()
	{
		// Pointer down and up on the volume slider disable and then re-enable the orbit control,
		// so dragging the slider does not move the camera.
		_mainCamera.GetComponent<TrackballPhysic>().enabled = false;
	}

	public void OnPointerUpOnVolume()
	{
		_mainCamera.GetComponent<TrackballPhysic>().enabled = true;
	}

	public void Rotator()
	{
		// Turns one degree per call, and Update calls it every frame, so the spin speed depends on
		// the frame rate.
		_cameraParent.Rotate(0.0f, 1.0f, 0.0f);
	}

	public void OnFakeButtonClicked()
	{
		_settingsPanel.gameObject.SetActive(false);
		_volumePanel.gameObject.SetActive(false);
		_fakeButton.gameObject.SetActive(false);
	}
}
