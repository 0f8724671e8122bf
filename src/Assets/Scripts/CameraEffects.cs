/*
 * Global camera shake: Awake stores this component in Instance, and Shake plays its Animation.
 */
using UnityEngine;

public class CameraEffects : MonoBehaviour
{
    public static CameraEffects Instance;

    private Animation anim;

    public void Shake()
    {
        anim.Play();
    }
    private void Awake()
    {
        Instance = this;
        anim = GetComponent<Animation>();
    }
}
