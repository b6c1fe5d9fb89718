/*
 * Produces the mahjong model update list through one lazily created instance. ConfigManager parses
 * the table chosen by MahjongConfigLib.model, and CachingMng.UpdateList turns those rows into
 * UpdateAsset entries.
 */
using System.Collections.Generic;

namespace GameHall
{
    /// <summary>
    /// The mahjong models (the game's model table).
    /// </summary>
    public class ModelManager
    {
        private static ModelManager _instance;

        public static ModelManager Instance
        {
            get { return _instance ?? (_instance = new ModelManager()); }
        }

        public List<UpdateAsset> Init()
        {
            return CachingMng.UpdateList(ConfigManager.instance.ParseCur((uint)ConfigManager.MahjongConfigLib.model));
        }
    }
}
