// Stands in for the Time of Day package: TOD_Sky (its Cycle: Hour, Minute, Day) and TOD_Time, the
// day clock. Put both on one GameObject (TOD_Time reads the TOD_Sky beside it, else
// TOD_Sky.Instance). Cycle.Hour advances in scaled time so that 24 game hours last
// DayLengthInMinutes real minutes. Each game minute passed raises OnMinute; midnight raises OnDay
// after Cycle.Day went up by one; 06:00 raises OnSunrise and 18:00 OnSunset.
// LoadDayEvents() raises the day events (OnDay) for the day just set.
using System;
using UnityEngine;

[Serializable]
public class TOD_CycleParameters
{
    public float Hour = 12f;
    public int Day = 1;

    // Whole minutes past the hour; setting it keeps the hour and replaces its minutes.
    public float Minute
    {
        get => MathF.Floor((Hour - MathF.Floor(Hour)) * 60f + 0.0001f);
        set => Hour = MathF.Floor(Hour) + Math.Clamp(value, 0f, 59.999f) / 60f;
    }
}

public class TOD_Sky : MonoBehaviour
{
    public static TOD_Sky Instance { get; private set; }

    public TOD_CycleParameters Cycle = new TOD_CycleParameters();

    public const float SunriseTime = 6f;
    public const float SunsetTime = 18f;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }
}

public class TOD_Time : MonoBehaviour
{
    public float DayLengthInMinutes = 30f;

    public event Action OnMinute;
    public event Action OnDay;
    public event Action OnSunrise;
    public event Action OnSunset;

    TOD_Sky Sky
    {
        get
        {
            var sky = GetComponent<TOD_Sky>();
            return sky != null ? sky : TOD_Sky.Instance;
        }
    }

    public void LoadDayEvents()
    {
        OnDay?.Invoke();
    }

    private void Update()
    {
        var sky = Sky;
        if (sky == null || DayLengthInMinutes <= 0f) return;
        var cycle = sky.Cycle;
        double before = cycle.Hour;
        double after = before + Time.deltaTime * 24.0 / (DayLengthInMinutes * 60.0);
        long firstMinute = (long)Math.Floor(before * 60.0) + 1, lastMinute = (long)Math.Floor(after * 60.0 + 1e-6);
        for (long m = firstMinute; m <= lastMinute; m++)
        {
            long inDay = ((m % 1440) + 1440) % 1440;
            cycle.Hour = inDay / 60f;
            if (inDay == 0)
            {
                cycle.Day++;
                OnDay?.Invoke();
            }
            OnMinute?.Invoke();
            if (inDay == (long)(TOD_Sky.SunriseTime * 60)) OnSunrise?.Invoke();
            if (inDay == (long)(TOD_Sky.SunsetTime * 60)) OnSunset?.Invoke();
        }
        double h = after % 24.0;
        cycle.Hour = (float)(h < 0 ? h + 24.0 : h);
    }
}
