/// <summary>
/// Bends a 0–1 flow by an easing curve. Linear passes it through, CubicIn and CubicOut cube it, and
/// any other mode returns 0.
/// </summary>
public static class AnimHelper
{
    //easing 'cause of linear anmation is boring
    public static float getEaseFlow(float flow, EaseMode easemode)
    {
        switch (easemode)
        {
            case EaseMode.Linear:
                return flow;

            case EaseMode.CubicIn:
                return flow * flow * flow;

            case EaseMode.CubicOut:
                return ((flow - 1) * (flow - 1) * (flow - 1) + 1);

            default:
                return 0;
        }
    }
}
