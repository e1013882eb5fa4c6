using UnityEngine;

class HelperSettings
{
}
