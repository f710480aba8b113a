/*
 * Pairs a card's face frame and atlas name with the NGUI sprite that shows it. The two Change
 * methods switch that sprite to the face or to the shared card back, loading the atlas from
 * Resources under Atlas/.
 */
using UnityEngine;

namespace Common
{
    public class VisualCard
    {
        string mAtlas;

        public VisualCard(string _atlasName, string _uncoveredFrame)
        {
            mAtlas = _atlasName;
            UncoveredFrameName = _uncoveredFrame;
            Image = null;
        }

        public string UncoveredFrameName { get; set; }
        public UISprite Image { get; set; }

		/// <summary>
		/// Image starts as null, so it must be assigned before either Change method is called. A
		/// failed atlas load only logs and leaves the sprite as it was.
		/// </summary>
		public void ChangeUncoverVisualCard(){
			UIAtlas newAtlas = Resources.Load("Atlas/" + mAtlas, typeof(UIAtlas)) as UIAtlas;
			if (newAtlas != null){
				Image.atlas = newAtlas;
				Image.spriteName = UncoveredFrameName;     
			}    
			else {
				Debug.Log("error cargando atlas:" + mAtlas);
			}
		}

        public void ChangeCoverVisualCard(){
            UIAtlas newAtlas = Resources.Load("Atlas/" + Common.Globals.CardBackAtlasName, typeof(UIAtlas)) as UIAtlas;
            if (newAtlas != null){
                Image.atlas = newAtlas;
                Image.spriteName = Common.Globals.CardBackFrameName;     
            }    
            else {
                Debug.Log("error cargando atlas:" + mAtlas);
            }
        }
    }
}
