/*
 * Serializable sprite tables that Adv_Node uses to pick the icons and rating sprites for its node
 * type.
 */
using UnityEngine;

namespace Adventure
{
    [System.Serializable]
    public class Adv_Icons
    {
       public IconsWorck[] iconsWorck;
       public ArumsWorck[] arumsWorck;

        /// <summary>
        /// Takes the world's entry in iconsWorck and returns the sprites of the first item with a
        /// matching type, or null when none matches. An index outside iconsWorck throws.
        /// </summary>
        public Sprite[] GetIcons(int indexWorld, TypeNode type)
        {
            foreach (var item in iconsWorck[indexWorld].icons )
            {
                if(item.type == type)
                {
                    return item.icons;
                }
            }
            return null;

        }

        /// <summary>
        /// Searches every entry of arumsWorck for the type and returns null when it is absent.
        /// </summary>
        public Sprite[] GetArums(int indexWorld, TypeNode type)
        {


            foreach (var item in arumsWorck)
            {
                if (item.type == type)
                {
                    return item.arums;
                }
            }

            return null;


        }


    }

}
