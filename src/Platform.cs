using UnityEngine;

/// <summary>
/// Has no behaviour yet.
/// </summary>
public class Platform : MonoBehaviour
{
    #region [Awake / Start / Update]

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
}
