/*
 * Plays a sprite-sheet animation by moving the main texture's UV window across a UVTieX by UVTieY
 * grid of cells. Start scales the texture to one cell, and it disables the component when there is
 * no renderer. Update steps to the next cell whenever the frame index derived from level time and
 * FPS changes.
 */
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.Effect
{
     public class UVAnimation:  MonoBehaviour
        {
                public int UVTieX = 1;
                public int UVTieY = 1;
                public int FPS = 10;
        
                private int m_iLastIndex = -1;
                private float m_fY = 1.0f;
                private Vector2 m_vSize;
                private Renderer m_rRender;
                private float m_fX;
        
                void Start()
                {
                    // Cell size as a UV fraction; a 4 by 2 grid gives 0.25 by 0.5.
                    m_vSize = new Vector2(1.0f / UVTieX, 1.0f / UVTieY );
                    m_rRender = renderer;
                    if (null == m_rRender)
                    {
                        enabled = false;
                        return;
                    }
                    m_rRender.material.SetTextureScale("_MainTex", m_vSize);
                }
        
                void Update()
                {
                    // The index is used only to detect a change. The cell drawn comes from m_fX
                    // and m_fY, which advance one step per change, so frames skipped at a low
                    // frame rate are not caught up. Example: FPS 10 on a 4x2 grid at t = 0.35
                    // gives 3 % 8 = 3.
                    int iIndex = (int)(Time.timeSinceLevelLoad * FPS) % (UVTieX * UVTieY);
                    if( iIndex != m_iLastIndex)
                    {
                        // Rows are counted from the top: with 2 rows, row 1 gives a Y offset of 1
                        // - 0.5 = 0.5.
                        Vector2 vOffset = new Vector2(m_fX  * m_vSize.x ,
                            1.0f - m_vSize.y * m_fY );
        
                        m_fX = m_fX + 1;
                        // At the end of a row, X goes back to 0 and Y moves down a row. Y wraps to
                        // 1 once it passes UVTieY.
                        if ((int) (m_fX / UVTieX) == 1)
                        {
                            if (UVTieY != 1)
                            {
                                m_fY = m_fY + 1;
                            }
                            
                            m_fX = 0;
                            if (m_fY > UVTieY)
                            {
                                m_fY = 1;
                            }
                        }

                        m_rRender.material.SetTextureOffset("_MainTex", vOffset);
                        m_iLastIndex = iIndex;
                    }
                 }
        
        }
}
