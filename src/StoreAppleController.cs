/*
 * Store subclass that adds nothing, keeping BaseStore's empty virtual methods.
 */
using UnityEngine;

public class StoreAppleController : BaseStore {




}
