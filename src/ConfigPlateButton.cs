/*
 * Forwards a push to its plate as the serialized button_id_, which becomes that plate's selected
 * index.
 */
using UnityEngine;

public class ConfigPlateButton : MonoBehaviour
{
    [SerializeField]
    private int button_id_;

    [SerializeField]
    private ConfigPlate own_plate_;

    private void Push()
    {
        own_plate_.PushButton(button_id_);
    }
}
