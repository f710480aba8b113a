/*
 * Shared names of the card sprite atlases and the card-back frame, plus two translucent tint
 * colours, all exposed as read-only static properties.
 */
using UnityEngine;

namespace Common
{
    public static class Globals
    {
        public static string CardBackAtlasName { get { return "CardsAndBack"; } private set {}}
        public static string CardAtlas1 { get { return "CardsAtlas"; } private set {}}
        public static string CardAtlas2 { get { return "CardsAtlas2"; } private set {}}
        public static string CardBackFrameName { get { return "card-back";}  private set {}}

        /// <summary>
        /// A new colour is built on each read, and the empty private setters change nothing.
        /// </summary>
        public static UnityEngine.Color32 ClickedColor{get {return new UnityEngine.Color32(242, 146, 146, 160);} private set{}}
        public static UnityEngine.Color32 NormalColor { get { return new UnityEngine.Color32(255, 255, 255, 160); } private set { } }
    }
}
