// Stand-in for the sequence plugin (namespace unity4dv). It is not the plugin's code and decodes
// nothing: the recorded format can't be decoded here, so it reads a sequence described as text, one
// Name=value line for each of SequenceNbOfFrames, Framerate, NbVertices, NbTriangles, TextureSize,
// TextureEncoding and HasVertexColor. A source without SequenceNbOfFrames and Framerate in that form
// does not initialize. It draws nothing, but it reports what the sequence holds and plays its frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;

namespace unity4dv
{
    public enum SOURCE_TYPE { Local, Network }

    public class Plugin4DS : MonoBehaviour
    {
        public SOURCE_TYPE SourceType;
        public string SequenceName;
        public string SequenceDataPath;
        public bool _dataInStreamingAssets;

        /// <summary>Raised when the first model is ready after Initialize and whenever the shown frame changes.</summary>
        public event Action OnNewModel;

        public bool IsInitialized { get; private set; }
        public bool IsPlaying { get; private set; }
        public int CurrentFrame { get; private set; }
        public int SequenceNbOfFrames { get; private set; }
        public float Framerate { get; private set; }
        public int TextureSize { get; private set; }
        public string TextureEncoding { get; private set; } = "";
        public int NbVertices { get; private set; }
        public int NbTriangles { get; private set; }
        public bool HasVertexColor { get; private set; }

        float position;
        bool modelShown;

        /// <summary>Reads the source at once; the argument is not used.</summary>
        public void Initialize(bool instant)
        {
            Uninitialize();
            var text = SourceType == SOURCE_TYPE.Network ? Fetch(SequenceName) : ReadLocal();
            var values = (text ?? "").Split('\n').Select(l => l.Split('=', 2)).Where(p => p.Length == 2)
                .GroupBy(p => p[0].Trim()).ToDictionary(g => g.Key, g => g.First()[1].Trim());
            int Int(string name) => values.TryGetValue(name, out var v) && int.TryParse(v, out var n) ? n : 0;
            int nbFrames = Int("SequenceNbOfFrames");
            if (nbFrames <= 0 || !values.TryGetValue("Framerate", out var rate)
                || !float.TryParse(rate, NumberStyles.Float, CultureInfo.InvariantCulture, out var framerate) || framerate <= 0)
                return;
            SequenceNbOfFrames = nbFrames;
            Framerate = framerate;
            NbVertices = Int("NbVertices");
            NbTriangles = Int("NbTriangles");
            TextureSize = Int("TextureSize");
            TextureEncoding = values.TryGetValue("TextureEncoding", out var e) ? e : "";
            HasVertexColor = values.TryGetValue("HasVertexColor", out var c) && bool.TryParse(c, out var hc) && hc;
            IsInitialized = true;
        }

        /// <summary>A folder, or a .4dv file, stands for the .4ds file in that folder.</summary>
        string ReadLocal()
        {
            var path = string.IsNullOrEmpty(SequenceDataPath) ? SequenceName : Path.Combine(SequenceDataPath, SequenceName ?? "");
            if (path.EndsWith(".4dv")) path = Path.GetDirectoryName(Path.GetFullPath(path));
            if (Directory.Exists(path)) path = Directory.GetFiles(path, "*.4ds").OrderBy(f => f).FirstOrDefault();
            return path != null && File.Exists(path) ? File.ReadAllText(path) : null;
        }

        static string Fetch(string address)
        {
            if (address == null || !address.StartsWith("http"))
            {
                Debug.Log("Live address " + address + ": no capture server on this machine");
                return null;
            }
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                return client.GetStringAsync(address).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                Debug.Log("Cannot read " + address + ": " + e.Message);
                return null;
            }
        }

        public void Uninitialize()
        {
            IsInitialized = IsPlaying = HasVertexColor = modelShown = false;
            CurrentFrame = SequenceNbOfFrames = TextureSize = NbVertices = NbTriangles = 0;
            Framerate = position = 0;
            TextureEncoding = "";
        }

        public void Play(bool play) => IsPlaying = play && IsInitialized;

        /// <summary>Clamped to the sequence's frames; nothing happens without a sequence.</summary>
        public void GotoFrame(int frame)
        {
            if (!IsInitialized) return;
            frame = Math.Clamp(frame, 0, SequenceNbOfFrames - 1);
            position = frame;
            Show(frame);
        }

        void Show(int frame)
        {
            if (frame == CurrentFrame) return;
            CurrentFrame = frame;
            OnNewModel?.Invoke();
        }

        void Update()
        {
            if (!IsInitialized) return;
            if (!modelShown)
            {
                modelShown = true;
                OnNewModel?.Invoke();
            }
            if (!IsPlaying) return;
            position = (position + Framerate * Time.deltaTime) % SequenceNbOfFrames;
            Show((int)position);
        }
    }

    /// <summary>Keeps sound in step with the sequence in the plugin; here only switched on and off.</summary>
    public class Sync4DS : MonoBehaviour { }

    /// <summary>
    /// The older-format player, to which this program never gives a sequence: plain playback state.
    /// </summary>
    public class FDVUnityPlugin : MonoBehaviour
    {
        public string _sequenceName = "";
        public bool _isInitialized;
        int currentFrame, nbFrames = 0;
        float frameRate = 0;
        bool playing;

        public int GetCurrentFrame() => currentFrame;
        public int GetSequenceNbFrames() => nbFrames;
        public float GetFrameRate() => frameRate;
        public void Play(bool play) => playing = play && _isInitialized;
        public bool IsPlaying() => playing;
        public void GotoFrame(int frame) { if (_isInitialized && nbFrames > 0) currentFrame = Math.Clamp(frame, 0, nbFrames - 1); }
    }
}
