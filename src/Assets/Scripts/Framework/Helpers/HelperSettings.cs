/*
 * Class declared with no members, fields or behaviour.
 */
using UnityEngine;

class HelperSettings
{
}
