/*
 * Tracks one image download by its ID and URL, together with the UI Image components waiting for
 * it. Containers added before a sprite exists are queued. Load builds a sprite cropped to the
 * requested size and reload assigns it to every queued container. Containers added after the
 * sprite exists get it at once and are not stored. The loaded flag is set whether or not a texture
 * arrived.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ImageLoadingItem
{
        public Sprite m_oSprite;
       
        public List<Image> m_oContainers;
        public string m_sUrl;
        public string m_sID;

        public bool m_bIsLoaded;

        public int m_iWidth;
        public int m_iHeight;
        
        public ImageLoadingItem(string id, string url, Image container, int w, int h)
        {
            m_sID = id;
            m_sUrl = url;
            m_oSprite = null;
            m_oContainers = new List<Image>();
            m_oContainers.Add(container);
            m_bIsLoaded = false;

            m_iWidth = w;
            m_iHeight = h;
        }
        
        public void reload(Sprite spr)
        {
        	if(m_oContainers != null)
            {
                foreach(Image container in m_oContainers)
                {
                    if(container != null)
                    {
                        container.sprite = spr;
                    }
                }
            }
        }

        public void addContainer(List<Image> imgs)
        {
            if(imgs != null)
            {
                foreach(Image container in imgs)
                {
                	// Queue the container while there is no sprite; otherwise assign the sprite
                	// now, because a later reload would not reach it.
                	if(m_oSprite == null)
                	{
                		m_oContainers.Add(container);
                	}
                	else
                	{
                		container.sprite = m_oSprite;
                	}
                }
            }
        }
        
        public void Load(Texture2D tex)
        {
            if(tex != null)
            {
                // The rect starts at the texture's origin and is clipped to the smaller of the
                // texture size and the requested size. For example, a 256x128 texture with 100x100
                // requested gives 100x100. The pivot is the bottom-left corner.
                m_oSprite = Sprite.Create(tex, new Rect(0, 0, Mathf.Min(tex.width, m_iWidth), Mathf.Min(tex.height, m_iHeight)), Vector2.zero);

                reload(m_oSprite);
            }
            else
            {
                Utils.debug("FAIL " + m_sUrl);
            }
            // This flag is set for both outcomes, so only m_oSprite tells whether loading
            // succeeded.
            m_bIsLoaded = true;
        }
    }
