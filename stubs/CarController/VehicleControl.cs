// Stand-in for the car controller asset (VehicleControl, CarDamage): a small working replacement.
// setInputs drives the car: no wheels or physics, its speed follows throttle, brakes and power.
// A car that is not on its wheels, or kinematic, does not move, nor one that pushes into the body it
// crashed into while they touch.
using System;
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    [Serializable]
    public class CarSetting
    {
        public float carPower = 120f;
        public float brakePower = 8000f;
        public float maxSteerAngle = 25f;
    }

    [Serializable]
    public class CarSounds
    {
        public AudioSource IdleEngine;
    }

    public CarSetting carSetting = new CarSetting();
    public CarSounds carSounds = new CarSounds();
    public float accel, steer, brake, handbrake;
    public float speed;

    public void setInputs(float accelInput, float steerInput, float brakeInput, float handbrakeInput)
    {
        accel = Mathf.Clamp(accelInput, -1f, 1f);
        steer = Mathf.Clamp(steerInput, -1f, 1f);
        brake = brakeInput;
        handbrake = handbrakeInput;
    }

    void FixedUpdate()
    {
        Rigidbody body = GetComponent<Rigidbody>();
        if (body == null || body.isKinematic) return;
        float dt = Time.deltaTime;
        speed = Vector3.Dot(body.velocity, transform.forward);
        if (transform.up.y > 0.5f)
        {
            speed = Mathf.MoveTowards(speed, accel * carSetting.carPower / 6f, carSetting.carPower / 20f * dt);
            float braking = Mathf.Max(brake, handbrake);
            if (braking > 0f) speed = Mathf.MoveTowards(speed, 0f, carSetting.brakePower / 1000f * braking * dt);
            transform.Rotate(0f, steer * carSetting.maxSteerAngle * 2f * dt * Mathf.Clamp(speed / 5f, -1f, 1f), 0f);
        }
        else
        {
            speed = 0f;
        }
        Rigidbody other = body.contact;
        if (other != null)
        {
            Vector3 toOther = other.transform.position - transform.position;
            if (toOther.magnitude > 6f) body.contact = null;
            else if (Vector3.Dot(transform.forward * speed, toOther) > 0f) speed = 0f;
        }
        body.velocity = transform.forward * speed;
        transform.position += body.velocity * dt;
    }
}

// Dents the car's meshes in the asset; with nothing drawn here, only its switch is kept.
public class CarDamage : MonoBehaviour
{
}
