/*
 * Shows the targets one at a time in a loop. Each Execute step either hides the current object or
 * advances the index with wraparound and shows the next one, so one show and one hide alternate
 * per step. Subclasses change how objects appear and disappear by overriding ShowObject and
 * HideObject.
 */
using UnityEngine;

public class RollBlinkController : BlinkController {
    int _currentIndex;

    public void Add( GameObject obj ) {
        obj.SetActive( false );

        targets.Add( obj );
    }

    public void Remove( GameObject obj ) {
        obj.SetActive( false );

        int index = targets.IndexOf( obj );
        if( index != -1 ) {
            targets.RemoveAt( index );

            // Shifting the index keeps the same object current. For example, with targets A, B and
            // C and B current at index 1, removing A moves the index to 0, which is still B. The
            // index can reach -1, and Execute handles that.
            if( index <= _currentIndex ) {
                --_currentIndex;
            }
        }

        if( targets.Count == 0 ) {
            CancelBlink();
        }
    }

    public override void StartBlink() {
        // Targets start inactive after Add, so with two or more targets the first step moves from
        // index 0 to 1 and shows the second target first. With a single target, index 0 wraps back
        // to 0.
        _currentIndex = 0;

        base.StartBlink();
    }

    protected override void Execute() {
        if( targets == null || targets.Count == 0 ) {
            CancelBlink();
            return;
        }

        if( _currentIndex < 0 || _currentIndex >= targets.Count ) {
            // An index out of range points to the last target and turns everything off, so the
            // following step wraps to index 0 and shows the first target.
            _currentIndex = targets.Count - 1;
            DisableAll();
        }

        GameObject currentObj = targets[_currentIndex];
        if( currentObj.activeSelf ) {
            HideObject( currentObj );
        }
        else {
            _currentIndex = ( _currentIndex == targets.Count - 1 ) ? 0 : ( _currentIndex + 1 );
            ShowObject( targets[_currentIndex] );
        }
    }

    /// <summary>
    /// 表示
    /// </summary>
    /// <param name="obj"></param>
    protected virtual void ShowObject( GameObject obj ) {
        obj.SetActive( true );
    }

    /// <summary>
    /// 非表示
    /// </summary>
    /// <param name="obj"></param>
    protected virtual void HideObject( GameObject obj ) {
        obj.SetActive( false );
    }

    public override void CancelBlink( bool active = true ) {
        // Stops pending Invoke calls of Execute, hides every target and marks the blink as
        // stopped.
        CancelInvoke( "Execute" );

        DisableAll();
        isRuning = false;
    }

    protected void DisableAll() {
        foreach( GameObject target in targets ) {
            target.SetActive( false );
        }
    }
}
