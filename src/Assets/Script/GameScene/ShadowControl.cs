using UnityEngine;

public class ShadowControl : MonoBehaviour
{
    [Header("阴影偏移量")]
    public Vector3 setOffXY;

    private Transform parent;
    // Use this for initialization
    void Start()
    {
        parent = transform.parent;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = parent.position + setOffXY;
    }
}
