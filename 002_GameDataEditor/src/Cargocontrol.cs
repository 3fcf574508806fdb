using UnityEngine;
//차량에 배치되는 화물정보 정의

public class Cargocontrol : MonoBehaviour
{
    //트리거에 담겨있는 컴포넌트를 초기화하기 위해 필요
    public CraneLimitTriggerCombos triggerCombos;
    public int cargoType;
    //차량의 중심에 해당하는 오브젝트의 강체
    public Rigidbody cargoRigidbody;

    //임시로 짐 정보를 입력받음
    [SerializeField]
    public Vector3 cargoSize = Vector3.zero;

    /// <summary>
    /// Length is the Z size and height the Y size; both stay 0 until cargoSize is set.
    /// </summary>
    public float length => cargoSize.z;
    public float height => cargoSize.y;

    public void ToggleIsKinematic(bool flag)
    {
        // Writes the flag only when it differs.
        if (cargoRigidbody != null&& cargoRigidbody.isKinematic!=flag)
        {
            cargoRigidbody.isKinematic = flag;
        }
    }
}
