/*
 * Shared enums and serializable structs for wind, units, precipitation, clouds, license, time of
 * day and localization keys. Most enums give zero to None or NONE, so a default field reads as
 * unset.
 */
using System;

public enum WindDirection
{
    none = 0,
    N = 1,
    NE = 2,
    E = 3,
    SE = 4,
    S = 5,
    SW = 6,
    W = 7,
    NW = 8
}

/// <summary>
/// Unit enum member names are matched as strings by SettingsButton lists and parsed with
/// Enum.Parse, so renaming a member breaks those lists.
/// </summary>
public enum TemperatureUnit
{
    None,
    Celsius,
    Fahrenheit,
    Kelvin
}

/// <summary>
/// Every value except None has its own branch in WeatherIconManager.GetIcon; None falls through to
/// cloud cover.
/// </summary>
public enum PrecipitationType
{
    None = 0,
    RainLow = 1,
    RainMedium = 2,
    RainHigh = 3,
    SnowRain = 4,
    SnowLow = 5,
    SnowHigh = 6
}

/// <summary>
/// None and NoCloud both get the clear-sky icon in WeatherIconManager.
/// </summary>
public enum CloudType
{
    None = 0,
    NoCloud = 1,
    Light = 2,
    Medium = 3,
    Storm = 4
}

/// <summary>
/// Free is zero, so an unset value counts as Free; TopPanelFreeResizer shifts panels only for Free.
/// </summary>
public enum LicenseType
{
    Free = 0,
    Pro = 1
}

/// <summary>
/// SpeedUnit and PressureUnit follow the same rule: SettingsButton matches their names as strings.
/// </summary>
public enum SpeedUnit
{
    None,
    KmH,
    MeterS,
    MilesH,
    FootS
}

public enum PressureUnit
{
    None,
    hPa,
    mmHg,
    atm,
    psi
}

/// <summary>
/// Lowercased names build the "time_" localization keys, e.g. Night gives "time_night". SunMoon
/// also needs sun and moon ratio entries for each value it meets.
/// </summary>
public enum DayTime
{
    None = 0,
    Night = 1,
    Morning = 2,
    Day = 3,
    Evening = 4
}

/// <summary>
/// Serializable so Unity can show and save it inside components and assets.
/// </summary>
[Serializable]
public struct DayTimeData
{
	public DayTime DayTime;
	public float ParallaxPointPosition;
	public float DayTimeRatio;
}

/// <summary>
/// Serializable, like DayTimeData, so a min and max pair per DayTime can be set in the inspector.
/// </summary>
[Serializable]
public struct DayTimeClampValue
{
    public DayTime DayTime;
    public float MaxValue;
    public float MinValue;
}

/// <summary>
/// Members mirror string keys passed to GetTextByString elsewhere, such as version and onlyInPro;
/// NONE is the zero default.
/// </summary>
public enum LocalizationKey
{
    NONE,
    translate_into,
    del,
    back,
    justAds,
    no_data,
    application_name,
    widget_4,
    widget_2,
    changelogList,
    cancel_by_user,
    demo_used,
    demo_question,
    proAds,
    more,
    data,
    demo,
    winter,
    cant_update_by_location,
    curent_location,
    auto_location,
    frq_question,
    current_weather,
    click_for,
    more_info,
    send,
    buy,
    pro,
    done,
    check_new_skin,
    tap_to_change,
    show_click_effect,
    move_day_position,
    temperature_position,
    wallpaper_description,
    position_not_found,
    not_found,
    latitude,
    longitude,
    find_location,
    show_last_update_time,
    missedProviderData,
    provider,
    cancel,
    now,
    progrm_to_start,
    time_format,
    do_not_show,
    location_not_found,
    error_connecting,
    plain,
    ocean,
    island,
    forest,
    canyon,
    last_ver_in_device,
    check_ver,
    select_image,
    weather_updating,
    changelog,
    widgetDay,
    updateVer,
    choiseCityMenu,
    loadFromWeb,
    loadFromMarket,
    updateHeader,
    displaySettings,
    updateSettings,
    advancedSettings,
    onOther,
    yes,
    no,
    confirm,
    site,
    wifiOnly,
    version,
    translatorName,
    translatedBy,
    NA,
    monday,
    tuesday,
    wednesday,
    thursday,
    friday,
    saturday,
    sunday,
    morning,
    day,
    evening,
    night,
    january,
    february,
    march,
    april,
    may,
    june,
    july,
    august,
    september,
    october,
    november,
    december,
    day_0,
    day_1,
    day_2,
    day_3,
    day_4,
    dialog_ok,
    select_city,
    startDemo,
    stopDemo,
    reset,
    lblWind,
    lblHumidity,
    lblPressure,
    lblSunrise,
    lblWater,
    lblUV,
    lblMoon,
    tryPro,
    btnUpdate,
    buyPro,
    wait,
    proUpdate,
    searching,
    forecastNotAvalible,
    forecastAvalibleInPro,
    onlyInPro,
    proEnch,
    chooseCity,
    stopPrsintation,
    onMarket,
    open_location_settings,
    curent_position,
    show_notify,
    edit_location_menu,
    settings_menu,
    quit_menu,
    search,
    view,
    sendMenu,
    feedback,
    background,
    panorama_Hills,
    panorama_Mountian,
    panorama_Sydney,
    panorama_User,
    panorama_4,
    color,
    color_black,
    color_red,
    color_violet,
    color_blue,
    fps,
    on,
    off,
    update,
    min,
    hour,
    upd1,
    upd3,
    upd6,
    upd12,
    upd24,
    updManual,
    time,
    time_12,
    time_24,
    temperature_unit,
    C,
    F,
    speed_unit,
    kmh,
    ms,
    mph,
    fpsec,
    pressure_unit,
    psi,
    atm,
    mm_hg,
    h_pa,
    notification,
    panoram_old_Canyon,
    panoram_old_Forest,
    panoram_old_Iland,
    panoram_old_Plain,
    panoram_old_Winter
}
