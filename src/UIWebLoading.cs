/*
 * While loading, plays a network-checking animation. When loading ends, it hides the animation and
 * closes the panel manager's current panel.
 */
using UnityEngine;

public class UIWebLoading : BaseView
{
    private Animator netWordAnim;

    void Awake()
    {
        netWordAnim = transform.Find("NetWord/Image").GetComponent<Animator>();
    }

    public void NetWordChecking(bool isLoading)
    {
        if (isLoading)
        {
            netWordAnim.gameObject.SetActive(true);
            netWordAnim.Play("NetWorkl");
        }
        else
        {
            netWordAnim.gameObject.SetActive(false);
            GameController._instance.pm.CloseCurrentPanel();
        }
    }
}
