/*
 * Lazily loads and caches two fonts from Resources: a dynamic Font whose glyphs for every
 * character of a bundled text are rendered up front, and a UIFont for titles.
 */
using UnityEngine;

namespace GameHall
{
    public class GameFont
    {
        private Font _font;
        private static GameFont _instance;
        private UIFont _titleFont;

        public static GameFont Instance
        {
            get { return _instance ?? (_instance = new GameFont()); }
        }

        public Font font
        {
            get
            {
                if (_font == null)
                {
                    Load();
                }
                return _font;
            }
        }

        public UIFont titleFont
        {
            get
            {
                if (_titleFont == null)
                {
                    Load();
                }
                return _titleFont;
            }
        }


        /// <summary>
        /// Loads only what is still null. A missing resource makes Resources.Load return null: for
        /// the dynamic font DynamicFontProblemFix then throws, and for the title font each getter
        /// call retries.
        /// </summary>
        public void Load()
        {
            if (_font == null)
            {
                _font = Resources.Load<Font>("font/DROIDSANSFALLBACK");
                TextAsset textAsset = Resources.Load<TextAsset>("font/fontLibrary");
                DynamicFontProblemFix(_font, textAsset);
            }
            if (_titleFont == null)
            {
                _titleFont = Resources.Load<UIFont>("font/TF_Font");
            }
        }


        //动态字符不能正常显示
        //需调用一次font.RequestCharactersInTexture,传入一个文本资源该文本需要包含所有会出现的文字
        public void DynamicFontProblemFix(Font font, TextAsset txt)
        {
            font.RequestCharactersInTexture(txt.text);
        }
    }
}
