/*
 * Switches a character between its first-person model and its third-person model with its
 * cosmetics, or hides all of them. The first-person model may be left unset and is skipped when
 * null. The third-person model and the cosmetics list are used without a null check. GunHolder and
 * LeftHand expose inspector-set transforms as read-only.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchPersonView : MonoBehaviour
{
    [SerializeField] private GameObject _firstPersonModel;
    [SerializeField] private GameObject _thirdPersonModel;
    [SerializeField] private List<GameObject> _thirdPersonCosmetics;

    [SerializeField] private Transform gunHolder;
    public Transform GunHolder
    {
        get { return gunHolder; }
    }

    [SerializeField] private Transform leftHand;
    public Transform LeftHand
    {
        get { return leftHand; }
    }


    void Start ()
    {
    }

    // Перемен камеру на вид от 1 лица
    public void FirstPerson()
    {
        _thirdPersonModel.SetActive(false);
        
        if (_firstPersonModel != null)
        {
            _firstPersonModel.SetActive(true);
        }
            

        // Cosmetics belong to the third-person look, so they are hidden whenever that model is
        // hidden.
        foreach (var item in _thirdPersonCosmetics)
        {
            item.SetActive(false);
        }
    }

    // Перемен камеру на вид от 3 лица
    public void ThirdPerson()
    {
        _thirdPersonModel.SetActive(true);

        if (_firstPersonModel != null)
        {
            _firstPersonModel.SetActive(false);
        }

        // Each cosmetic is shown, whatever state it was left in before.
        foreach (var item in _thirdPersonCosmetics)
        {
            item.SetActive(true);
        }
    }

    // Скрыть видимость всех видов
    public void HideAll()
    {
        _thirdPersonModel.SetActive(false);

        if (_firstPersonModel != null)
        {
            _firstPersonModel.SetActive(false);
        }

        // Cosmetics are hidden together with both models.
        foreach (var item in _thirdPersonCosmetics)
        {
            item.SetActive(false);
        }
    }  
}
