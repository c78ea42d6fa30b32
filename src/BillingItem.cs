/*
 * On Awake, sets up its view and then refreshes from the assigned item.
 */
using UnityEngine;

public class BillingItem : MonoBehaviour {
    public ItemInfo item;

    void Awake() {
        initView();
        updateItem();
    }

    void Start() {
    }

    void initView() {
    }

    void updateItem() {
    }
}
