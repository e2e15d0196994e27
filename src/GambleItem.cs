/*
 * Sets up one item on a gamble wheel and places it as the wheel turns. Init builds a textured quad
 * from the profile's icon and shows its reward amount. CostRefrash rescales that amount and relies
 * on the m_Data that Init stores. SetAway fixes the item's own angular offset once, and
 * SetTransform then adds the wheel's current angle to it to position and scale the item on each
 * call.
 */
using UnityEngine;

public class GambleItem : MonoBehaviour
{
    public MeshRenderer m_Renderer;

    public MeshFilter m_MeshFilter;

    public Transform m_Transform;

    public LCTextC m_TextReward;

    public Data_GambleProfile m_Data;

    public float m_CurAngle;

    public float m_AngleAwayFrom;

    float m_ScaleValue;

    public int m_ResultAmount;

    public void Init( Data_GambleProfile data )
    {
        // The texture's pixel size sets the quad's size, so the mesh shows the icon at one world
        // unit per pixel before scaling.
        Texture tex = Resources.Load( string.Format( "Textures/GUI/{0}" , data.Icon ) , typeof( Texture2D ) ) as Texture;
        Mesh mesh = new Mesh();
        Vector3[] verts = new Vector3[ 4 ];
        Vector3[] normals = new Vector3[ 4 ];
        Vector2[] uvs = new Vector2[ 4 ];
        // Two triangles share vertices 1 and 2 to cover the quad of top-left, top-right,
        // bottom-left and bottom-right corners.
        int[] tris = new int[] { 
			0,
			1,
			2,
			2,
			1,
			3
		};

        float width = tex.width;
        float height = tex.height;

        verts[ 0 ] = new Vector3( -width / 2 , height / 2 , 0.0f );
        verts[ 1 ] = new Vector3( width / 2 , height / 2 , 0.0f );
        verts[ 2 ] = new Vector3( -width / 2 , -height / 2 , 0.0f );
        verts[ 3 ] = new Vector3( width / 2 , -height / 2 , 0.0f );
        uvs[ 0 ] = new Vector2( 0.0f , 1.0f );
        uvs[ 1 ] = new Vector2( 1.0f , 1.0f );
        uvs[ 2 ] = new Vector2( 0.0f , 0.0f );
        uvs[ 3 ] = new Vector2( 1.0f , 0.0f );

        for ( int i = 0; i < verts.Length; i++ )
        {
            normals[ i ] = Vector3.forward;
        }
        mesh.vertices = verts;
        mesh.uv = uvs;
        mesh.triangles = tris;
        mesh.normals = normals;

        this.m_MeshFilter.mesh = mesh;
        this.m_Renderer.material = new Material( Shader.Find( "Mobile/Particles/Alpha Blended" ) );
        this.m_Renderer.material.mainTexture = tex;

        this.m_ResultAmount = data.Result_Amount;
        this.m_TextReward.Text = this.m_ResultAmount.ToString();

        this.m_Data = data;
    }

    public void CostRefrash( int multiplier )
    {
        // The base amount from the stored profile is multiplied, not the current amount, so
        // repeated calls don't compound; for example, 5 × 3 gives 15.
        this.m_ResultAmount = this.m_Data.Result_Amount * ( multiplier );
        this.m_TextReward.Text = this.m_ResultAmount.ToString();
    }

    public void SetAway( float angle )
    {
        this.m_AngleAwayFrom = angle;
    }

    public void SetTransform( float angle , float unit )
    {
        // For example, an offset of 350 plus an angle of 30 wraps to 20.
        float rotation = this.m_AngleAwayFrom + angle;
        while ( rotation > 360 )
        {
            rotation -= 360;
        }
        while ( rotation < 0 )
        {
            rotation += 360;
        }
        //Degree to Radian.
        Vector3 pos = m_Transform.localPosition;
        float radian = rotation * Mathf.PI / 180;
        float length = 400;
        pos.x = Mathf.Sin( radian ) * length;
        // Depth runs from 0 at 0° to 20 at 180°, and height is three times depth, so items at the
        // back sit higher.
        pos.z = ( -Mathf.Cos( radian ) * 10.0f ) + 10.0f;
        pos.y = pos.z * 3.0f;
        // Within 35% of one slot's angle of 0°, the item is enlarged, and the sound plays only
        // when it enters that zone.
        if ( rotation < unit * 0.35f || rotation > 360 - unit * 0.35f )
        {
            if ( m_ScaleValue != 1.4f )
            {
                m_ScaleValue = 1.4f;
                UIController.Instance.PlaySFX( "SFX_UI_BUTTON" );
            }
        }
        else
        {
            // Scale falls from 1.2 at the front to 0.2 at depth 20.
            m_ScaleValue = 1.2f - pos.z / 20.0f;
        }
        m_Transform.localScale = new Vector3( m_ScaleValue , m_ScaleValue , m_ScaleValue );
        m_Transform.localPosition = pos;
    }

    public void SetScale( float scaleValue )
    {
        m_Transform.localScale = new Vector3( scaleValue , scaleValue , scaleValue );
    }
}
