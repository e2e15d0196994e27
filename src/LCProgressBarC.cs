/*
 * Shapes an eight-vertex bar mesh so its filled length follows a value from 0 to 1. SetValue
 * applies the value at once, or over a given time through a per-frame coroutine. SetProgressValue
 * moves the vertices while keeping the left edge fixed at -width/2. Width and height are set from
 * outside, and the mesh cached in Awake must exist before any value is set.
 */
using UnityEngine;

public class LCProgressBarC : MonoBehaviour
{
    //HpBar:진행도
    [HideInInspector]
    public MeshRenderer meshRenderer;
    [HideInInspector]
    public MeshFilter meshFilter;
    [HideInInspector]
    public float width = 0; // HPbar 가로
    [HideInInspector]
    public float height = 0; // HPbar의 세로
    [HideInInspector]
    public Mesh mesh;
    private float currentValue; // HPbar 어느정도 닳았는지 확인

    [HideInInspector]
    public bool gridShow = true;

    void OnDrawGizmos()
    {
        //에디터상에서 HP바 크기 보여줌.
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position, new Vector3(width, height, 0));
    }

    void Awake()
    {
        if (meshFilter != null)
        {
            mesh = meshFilter.mesh;
        }

    }

    public void SetValue(float progressValue)
    {
            SetProgressValue(progressValue);
    }

    public void SetValue(float progressValue, float time)
    {

        // Negative times are ignored. A time of zero reaches the target on the second frame,
        // because the step becomes infinite and Lerp clamps its fraction to 1.
        if (time < 0)
            return;

        StartCoroutine(Co_SetValue(progressValue, time));

    }

    System.Collections.IEnumerator Co_SetValue(float progressValue, float time)
    {

        float beginValue = 0;
        float pValue = currentValue;
        while (pValue != progressValue)
        {
            // Lerps from currentValue, which nothing sets, so every animation starts from 0 (the
            // tutorial's hold gauge fills from empty on each pass).
            pValue = Mathf.Lerp(currentValue, progressValue, beginValue);
            SetValue(pValue);
            beginValue += Time.deltaTime / time;

            yield return null;
        }
    }


    /// <summary>
    /// 실제로 pValue에 대한 HPbar 설정
    /// </summary>
    /// <param name="pValue"></param>
    void SetProgressValue(float pValue)
    {
        ///      pValue : 0~1사이의 float.

        float w = width;

        float w1 = width / 2;
        float h = height / 2; //화면의 y중점 0
        float uh = height/3;

        float travelledWidth = height / 3 * 2;


        Vector3[] vertices = mesh.vertices;

        w = width * pValue;

        // Below two thirds of the height the two end caps would overlap, so the inner vertices
        // collapse to the middle of the filled span. Above it, each cap is height/3 wide and only
        // the middle stretches. Example: width 90 and height 9 give caps of 3 and a threshold of
        // 6. A value of 0.5 gives x of -45, -42, -3, 0, while 0.05 (w 4.5) gives -45, -42.75,
        // -42.75, -40.5.
        if (w < travelledWidth)
        {
            vertices[0] = new Vector3(-w1, h, 0);
            vertices[1] = new Vector3(-w1 + w * 0.5f, h, 0);
            vertices[2] = vertices[1];
            vertices[3] = new Vector3(-w1 + w, h, 0);

            vertices[4] = new Vector3(-w1, -h, 0);
            vertices[5] = new Vector3(-w1 + w * 0.5f, -h, 0);
            vertices[6] = vertices[5];
            vertices[7] = new Vector3(-w1 + w, -h, 0);
        }
        else
        {
            vertices[0] = new Vector3(-w1, h, 0);
            vertices[1] = new Vector3(-w1 + uh, h, 0);
            vertices[2] = new Vector3(-w1 + w - uh, h, 0);
            vertices[3] = new Vector3(-w1 + w, h, 0);


            vertices[4] = new Vector3(-w1, -h, 0);
            vertices[5] = new Vector3(-w1 + uh, -h, 0);
            vertices[6] = new Vector3(-w1 + w - uh, -h, 0);
            vertices[7] = new Vector3(-w1 + w, -h, 0);
        }


        mesh.vertices = vertices;

    }

}
