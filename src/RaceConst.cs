public class RaceConst {
    // steer near 0 for longer than this ends a drift
    public const float DRIFT_STOP_NOSTEERTIME = 0.5f;
}
