/*
 * Fills mesh arrays for the UI planes. It packs a color-properties vector into normals and uv2,
 * and builds the eight vertices and eight UVs of a three-part horizontal strip whose end caps keep
 * their border width while the middle stretches. Each method reuses the array passed in, or
 * allocates one of the given or fixed size when it receives null.
 */
using UnityEngine;

public class GameUIUtility
{
    public static Vector2[] CreateProgressPropertyList(Vector2[] uv2s, Vector3 property, int size)
    {
        if (uv2s == null)
        {
            uv2s = new Vector2[size];
        }

        for (int i = 0; i < size; ++i)
        {
            uv2s[i].x = property.x;
            // Property x goes to every vertex, while y is 1 for the first half of the vertices
            // (the top pair of a quad) and 0 for the rest.
            uv2s[i].y = (i < size / 2) ? 1.0f : 0.0f;
        }

        return uv2s;

    }

    public static Vector3[] CreateColorPropertiesList(Vector3[] normals, Vector3 property, int size)
    {
        if (normals == null)
        {
            normals = new Vector3[size];
        }

        for (int i = 0; i < size; ++i)
        {
            // Property y goes into the normal's x, and z is chosen so the normal keeps unit
            // length; for example, y 0.6 gives z 0.8. A y above 1 in magnitude makes the square
            // root NaN.
            normals[i].x = property.y;
            normals[i].y = 0.0f;
            if (property.y == 0)
            {
                normals[i].z = 1.0f;
            }
            else
            {
                normals[i].z = Mathf.Sqrt(1 - property.y * property.y);
            }
        }

        return normals;
    }

    public static Vector3[] Create3DividedVertices(Vector3[] vertices, Vector2 borderWidth, Vector2 scale, Vector2 textureSize, Vector2 width)
    {
        if (vertices == null)
        {
            vertices = new Vector3[8];
        }

        float[] ysizeList = new float[4];
        // The columns are the left cap, the middle and the right cap, and the middle's width is
        // width.y. For example, borders of 10 and 10 at scale 1 with width (100, 50) give columns
        // at -60, -50, 0 and 10.
        ysizeList[0] = 0 - borderWidth.x * scale.x - width.x * 0.5f;
        ysizeList[1] = ysizeList[0] + borderWidth.x * scale.x;
        ysizeList[2] = ysizeList[1] + width.y * 1;
        ysizeList[3] = ysizeList[2] + borderWidth.y * scale.x;

        float[] zsizeList = { textureSize.y * 0.5f * scale.y, 0 - textureSize.y * 0.5f * scale.y }; 

        for( int y = 0; y < 2; ++y)
        {
            for( int x = 0; x < 4;++x)
            {
                // Indices 0 to 3 form the top row and 4 to 7 the bottom row, in the same column
                // order.
                vertices[y * 4 + x] = new Vector3(ysizeList[x] , zsizeList[y], 0);
            }
        }
        return vertices;
    }

    public static Vector2[] Create3DividedUV(Vector2[] uvs, GameUIAtlasData data, Vector2 borderWidth, Vector2 materialSize)
    {
        if( uvs == null)
        {
            uvs = new Vector2[8];
        }

        // The UV columns match the vertex columns, with border widths in atlas pixels, so each cap
        // shows a fixed slice of the sprite.
        uvs[0].Set(data.Left / materialSize.x, 1 - data.Top / materialSize.y);
        uvs[1].Set((data.Left + borderWidth.x) / materialSize.x, 1 - data.Top / materialSize.y);
        uvs[2].Set((data.Left + data.Width - borderWidth.y) / materialSize.x, 1 - data.Top / materialSize.y);
        uvs[3].Set((data.Left + data.Width)/ materialSize.x, 1- data.Top / materialSize.y);     
        uvs[4].Set(data.Left / materialSize.x, 1 - (data.Top + data.Height) / materialSize.y);
        uvs[5].Set((data.Left + borderWidth.x) / materialSize.x, 1 - (data.Top + data.Height) / materialSize.y);
        uvs[6].Set((data.Left + data.Width - borderWidth.y) / materialSize.x, 1 - (data.Top + data.Height) / materialSize.y);
        uvs[7].Set((data.Left + data.Width) / materialSize.x, 1 - (data.Top + data.Height) / materialSize.y);

        return uvs;
    }
}
