// Stands in for the Prime31 iOS "Etcetera" plug-in's callback host component; nothing calls back here.
using UnityEngine;

public class EtceteraManager : MonoBehaviour
{
}
