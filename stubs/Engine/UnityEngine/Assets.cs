// Stand-in for Unity's asset types: TextAsset, AudioClip, AudioSource, Font, Texture2D (decoding
// and encoding handed on to StbImageSharp / StbImageWriteSharp), Animation and AssetBundle (here a
// zip whose entry "name.*" is the asset: a .txt entry is a TextAsset, any other entry a blank
// placeholder of the kind asked for). Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    internal static class Assets
    {
        internal static T Make<T>(string name, string extension, byte[] data) where T : Object
        {
            Object asset;
            if (extension == ".txt" && typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                asset = new TextAsset(new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'));
            }
            else if (typeof(T) == typeof(GameObject))
            {
                asset = GameObject.Asset(name);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(typeof(T));
            }
            asset.name = name;
            return asset as T;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays from Play until Stop or Pause; there is no sound device.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Font : Object
    {
        /// <summary>Every character the font was asked to hold, in order.</summary>
        public readonly StringBuilder requested = new StringBuilder();

        public void RequestCharactersInTexture(string characters)
        {
            requested.Append(characters);
        }
    }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public float time;
        public bool enabled;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        /// <summary>Each enabled state's name and time, every time the pose was sampled.</summary>
        public readonly List<string> sampled = new List<string>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return _states.TryGetValue(name, out state) ? state : null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            // The clip is not kept. The new state starts disabled at time 0, and a name used again
            // replaces its state, so a state fetched before that is no longer sampled.
            _states[newName] = new AnimationState();
        }

        public void Sample()
        {
            foreach (KeyValuePair<string, AnimationState> state in _states)
            {
                if (state.Value.enabled)
                {
                    sampled.Add(state.Key + "@" + state.Value.time);
                }
            }
        }
    }

    public class Texture2D : Object
    {
        private Color32[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            // The format and mipChain arguments are ignored: pixels are always held as Color32
            // with no mip levels, unlike Unity, which stores the texture in the format asked for.
            Resize(width, height);
        }

        public int width { get; private set; }

        public int height { get; private set; }

        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            Resize(image.Width, image.Height);
            // Rows stay in StbImageSharp's default order, top row first, so pixel 0 is the
            // top-left one, unlike Unity, where pixel 0 is the bottom-left one.
            for (int i = 0; i < _pixels.Length; i++)
            {
                _pixels[i] = new Color32(image.Data[i * 4], image.Data[i * 4 + 1], image.Data[i * 4 + 2], image.Data[i * 4 + 3]);
            }
            return true;
        }

        public byte[] EncodeToJPG()
        {
            byte[] data = new byte[_pixels.Length * 4];
            for (int i = 0; i < _pixels.Length; i++)
            {
                data[i * 4] = _pixels[i].r;
                data[i * 4 + 1] = _pixels[i].g;
                data[i * 4 + 2] = _pixels[i].b;
                data[i * 4 + 3] = _pixels[i].a;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// There is no screen: the frame read is blank (black).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
            {
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                {
                    _pixels[(destY + y) * width + destX + x] = new Color32(0, 0, 0, 255);
                }
            }
        }

        /// <summary>
        /// Nothing is uploaded: changes made by SetPixels32 or ReadPixels show in GetPixels32 at
        /// once, unlike Unity, where Apply sends them to the graphics card.
        /// </summary>
        public void Apply()
        {
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])_pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            Array.Copy(colors, _pixels, _pixels.Length);
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color32[width * height];
            return true;
        }

        protected override Object Clone()
        {
            Texture2D copy = (Texture2D)base.Clone();
            copy._pixels = (Color32[])_pixels.Clone();
            return copy;
        }
    }

    public class AssetBundle : Object
    {
        private readonly Dictionary<string, KeyValuePair<string, byte[]>> _entries = new Dictionary<string, KeyValuePair<string, byte[]>>();
        private readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Null when the bytes are not a bundle, as in Unity.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle bundle = new AssetBundle();
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(binary)))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        using (MemoryStream data = new MemoryStream())
                        {
                            entry.Open().CopyTo(data);
                            bundle._entries[Path.GetFileNameWithoutExtension(entry.Name)] = new KeyValuePair<string, byte[]>(Path.GetExtension(entry.Name), data.ToArray());
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
            return bundle;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset<Object>(name);
        }

        /// <summary>
        /// An asset once loaded is the same object on every later load, as in Unity.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            KeyValuePair<string, byte[]> entry;
            Object loaded;
            if (_loaded.TryGetValue(name, out loaded) && loaded is T)
            {
                return (T)loaded;
            }
            if (!_entries.TryGetValue(name, out entry))
            {
                return null;
            }
            T asset = Assets.Make<T>(name, entry.Key, entry.Value);
            _loaded[name] = asset;
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The argument is ignored: assets already loaded stay usable, unlike Unity, where true
            // destroys them. Later loads from this bundle give null.
            _entries.Clear();
            _loaded.Clear();
        }
    }
}
