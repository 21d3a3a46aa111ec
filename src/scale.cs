/*
 * Once time reaches scaletiem, uniformly pulses localScale between about 0.85 and 1 at speed per
 * second.
 */
using UnityEngine;

public class scale : MonoBehaviour {

    float Value = 1;
    public float speed = 0.6f;

    public float scaletiem = 2;
    public float time=0;

    bool is_scale =false;
    int id;
	void Start () {
       
	}
	
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        if (time >= scaletiem)
        {
            // Starting at 1 with speed 0.6, the value shrinks to 0.85 in about 0.25 s, then grows
            // back.
            if (Value >= 1)
            {
                is_scale = true;
            }
            else if (Value <= 0.85f)
            {
                is_scale = false;
            }
            if (is_scale)
            {
                Value -= Time.deltaTime * speed;
            }
            else
            {
                Value += Time.deltaTime * speed;
            }

            id++;
            transform.localScale = new Vector3(Value, Value, Value);
        }
	}
}
