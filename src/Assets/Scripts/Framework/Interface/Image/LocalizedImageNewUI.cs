/*
 * Declares no members, and only the attribute requires a UnityEngine.UI.Image component.
 */
using UnityEngine.UI;
using Selbenix.Framework.Localisation;
using UnityEngine;

namespace Selbenix.Framework.Interface.Image
{
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public class LocalizedImageNewUI
    {
    }
}
