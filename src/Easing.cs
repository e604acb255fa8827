public class Easing {
    // t: elapsed time, b: start value, c: change, d: duration
    public static float Linear(float t, float b, float c, float d) {
        return b + c * t / d;
    }
}
