/*
 * Slides a panel along world Y with DOTween: down to 900 over two seconds, up to 1500 over one.
 */
using DG.Tweening;
using UnityEngine;
public class SideOptionsClick : MonoBehaviour {

    [SerializeField] private GameObject sideOptions;
    private bool _toggle = false;

    public void controlToggle(){
        // The first call moves the panel down, and each later call alternates.
        if(!_toggle){
          goDown();
          _toggle = !_toggle;
        }
        else{
          goUp();
          _toggle = !_toggle;
        }
    }

    public void goDown(){
      sideOptions.transform.DOMoveY(900, 2, false);
    }

    public void goUp(){
      sideOptions.transform.DOMoveY(1500,1, false);
    }

}
