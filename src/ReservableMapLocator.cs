/*
 * A locator that one character holds at a time; reserving it again logs the current owner and
 * keeps it.
 */
using UnityEngine;

public class ReservableMapLocator : MapLocator {
    bool _reserved = false;
    CharacterControl _character;
    public void Reserve(CharacterControl character) {
        // Characters are not compared, so the owner reserving a second time also gets the error.
        if (!_reserved) {
            _reserved = true;
            _character = character;
        } else {
            Debug.LogError("this seat taken by " + _character.name);
        }
    }
    public void Relase(CharacterControl character) {
        // Only the owner can release; releasing a free seat does nothing.
        if (character == _character || !_reserved) {
            _reserved = false;
            _character = null;
        } else {
            Debug.LogError("this is not your seat:" + character.name + "owner of this seat is:" + _character.name);
        }
    }

    public bool IsReserved() {

        return _reserved;
    }
}
