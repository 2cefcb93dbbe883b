/*
 * Grades player input against obstacles passing through this trigger area and broadcasts the
 * result. Tap, hold and swipe events from the detectors subscribed in Start all go to
 * ProcessNewInput. It picks a matching object from the list that the trigger enter and exit
 * callbacks keep current. A hit is graded by vertical distance, shown on the GradeArea animator
 * and announced with OnHit, and the object is then dropped from the list and told to interact.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CleaningArea : MonoBehaviour
{
    public static CleaningArea current;
    /// <summary>
    /// Largest horizontal world-space gap allowed between a tap or hold and the chosen object;
    /// swipes skip this check.
    /// </summary>
    public float touchDeadZone = 0.3f;
    /// <summary>
    /// Vertical distance thresholds for calculateGrade: at or beyond good gives GOOD, at or beyond
    /// great gives GREAT, and anything closer gives EXCELLENT.
    /// </summary>
    private float good = 0.6f;
    private float great = 0.3f;
    public Sprite[] gradeSprites = new Sprite[3];

    /// <summary>
    /// Both events start with an empty handler, so raising them with no subscribers does not throw.
    /// </summary>
    public static event Action<ObjectType> OnMiss = (ObjectType a) => { };
    public static event Action<ObjectType, InputGrade> OnHit = (ObjectType a, InputGrade b) => { };

    /// <summary>
    /// Objects currently inside the trigger, added on enter and removed on a hit or on exit.
    /// </summary>
    private List<ObjectSuperClass> objects;
    private Animator gradeArea;

    void Awake()
    {
        current = this;
    }

    private void OnDestroy()
    {
        // These are static events, so the handlers are removed here to stop a destroyed area from
        // receiving later input.
        TouchNHoldDetector.OnTap -= TouchNHoldDetector_OnTap;
        TouchNHoldDetector.OnHold -= TouchNHoldDetector_OnHold;
        SwipeDetector.OnSwipe -= SwipeDetector_OnSwipe;
    }

    // Start is called before the first frame update
    void Start()
    {
        gradeArea = GameObject.Find("GradeArea").GetComponent<Animator>();

        TouchNHoldDetector.OnTap += TouchNHoldDetector_OnTap;
        TouchNHoldDetector.OnHold += TouchNHoldDetector_OnHold;
        SwipeDetector.OnSwipe += SwipeDetector_OnSwipe;
        objects = new List<ObjectSuperClass>();
    }

    private void TouchNHoldDetector_OnHold(TouchNHoldDetector.TouchData obj)
    {
        ProcessNewInput(InputType.HOLD, obj.Position);
    }

    private void SwipeDetector_OnSwipe(SwipeDetector.SwipeData obj)
    {
        ProcessNewInput(obj.Direction, obj.StartPosition);
    }

    private void TouchNHoldDetector_OnTap(TouchNHoldDetector.TouchData obj)
    {
        ProcessNewInput(InputType.TAP, obj.Position);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Builds a new list of tracked, non-null objects needing this input, in entry order.
    /// </summary>
    private List<ObjectSuperClass> GetObjectsForInput(InputType inputType)
    {
        List<ObjectSuperClass> objectList = new List<ObjectSuperClass>();
        foreach (ObjectSuperClass obj in objects)
        {
            if (obj != null && obj.GetInputType() == inputType)
                objectList.Add(obj);
        }
        return objectList;
    }

    private void ProcessNewInput(InputType inputType, Vector2 pos)
    {
        InputGrade grade;
        var objs = GetObjectsForInput(inputType);
        // No tracked object wants this input type, so it counts as a miss with no object type.
        if (objs.Count == 0) // Missed
            OnMiss(ObjectType.NONE);
        else if (objs.Count == 1)
        {
            // Ignore safezoneX on swipes because I cant defend using the same method this game is insane to play on my phone
            if (inputType == InputType.TAP || inputType == InputType.HOLD)
            {
                // The screen point is converted to world space and compared in x only; beyond
                // touchDeadZone nothing is raised, neither hit nor miss.
                if (Math.Abs(objs[0].transform.position.x - Camera.main.ScreenToWorldPoint(pos).x) <= touchDeadZone)
                {
                    grade = calculateGrade(pos);
                    OnHit(objs[0].objectType, grade);
                    // Dropped from tracking so a later input cannot grade the same object again.
                    if (objects.Contains(objs[0]))
                        objects.Remove(objs[0]);
                    objs[0].Interact();
                }
            }
            else
            {
                // swipe
                grade = calculateGrade(pos);
                OnHit(objs[0].objectType, grade);
                if (objects.Contains(objs[0]))
                    objects.Remove(objs[0]);
                objs[0].Interact();
            }
        }
        else
        {
            // With several candidates the one with the smallest world y is chosen, and ties keep
            // the earlier entry.
            ObjectSuperClass tempObj = objs[0];
            // Find closest to point
            for (int i = 1; i < objs.Count; ++i)
            {
                if (tempObj.transform.position.y > objs[i].transform.position.y)
                {
                    tempObj = objs[i];
                }
            }

            if (inputType == InputType.TAP || inputType == InputType.HOLD)
            {
                if (Math.Abs(tempObj.transform.position.x - Camera.main.ScreenToWorldPoint(pos).x) <= touchDeadZone)
                {
                    grade = calculateGrade(pos);
                    OnHit(tempObj.objectType, grade);
                    if (objects.Contains(tempObj))
                        objects.Remove(tempObj);
                    tempObj.Interact();
                }
            }
            else
            {
                // swipe
                grade = calculateGrade(pos);
                OnHit(tempObj.objectType, grade);
                if (objects.Contains(tempObj))
                    objects.Remove(tempObj);
                tempObj.Interact();
            }
        }
    }

    InputGrade calculateGrade(Vector2 pos)
    {
        // The grade comes from the absolute y gap between this area's position and the input's
        // world point. With good 0.6 and great 0.3, a gap of 0.7 gives GOOD, 0.4 gives GREAT and
        // 0.1 gives EXCELLENT.
        var grade
            = good <= Math.Abs(transform.position.y - Camera.main.ScreenToWorldPoint(pos).y)
            ? InputGrade.GOOD
            : great <= Math.Abs(transform.position.y - Camera.main.ScreenToWorldPoint(pos).y)
                ? InputGrade.GREAT
                : InputGrade.EXCELLENT;

        // Set grade sprite
        switch (grade)
        {
            case InputGrade.GOOD:
                gradeArea.SetTrigger("Good");
                break;
            case InputGrade.GREAT:
                gradeArea.SetTrigger("Great");
                break;
            case InputGrade.EXCELLENT:
                gradeArea.SetTrigger("Excellent");
                break;
        }

        return grade;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Object"))
        {
            var inObj = other.gameObject.GetComponent<ObjectSuperClass>();
            // The Contains check keeps an object from being listed twice.
            if (!objects.Contains(inObj))
                objects.Add(inObj);
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Object"))
        {
            var inObj = other.gameObject.GetComponent<ObjectSuperClass>();
            ObjectType objType = inObj.objectType;
            // Objects whose interaction set wasDisabled leave quietly, and the others report a
            // miss with their type.
            if (!inObj.GetWasDisabled())
                OnMiss(objType);

            if (objects.Contains(inObj))
                objects.Remove(inObj);
        }
    }
}
