/*
 * Exposes a component and the UI image it pulses.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IPulseImage
{
    MonoBehaviour GetObject();
    Image GetImage();
}
