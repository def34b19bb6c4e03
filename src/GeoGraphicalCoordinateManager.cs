/*
 * Finds the player's country and distances to fixed points from one reading of the device location
 * service. InitManager loads the centre list from the Locations resource through XmlParser into
 * m_locations. Each public request runs a coroutine that starts the location service and polls
 * once a second for up to 20 seconds while it initialises. It then reads lastData once and stops
 * the service. The result is a country code from the Google Geocoding XML API, a great-circle
 * distance, or the first listed centre within 150 metres. Results go out through the public Action
 * fields.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class GeoGraphicalCoordinateManager : AutoSingletonManager<GeoGraphicalCoordinateManager>
{
    public override void InitManager()
    {
        // loadFromResourceFolder keeps only the file name, so the asset named "Locations" is
        // loaded and rootPath only changes the path shown in the error log.
        string rootPath = UtilityMethods.GetRootPath();
        string locationsFilePath = rootPath + "Locations.txt";

        Dictionary<string, object> outputHash = null;
        bool success = XmlParser.SharedInstance().loadFromResourceFolder(locationsFilePath, ref outputHash);

        if (success == true)
        {
            // m_locations stays unset when the asset is missing or has no "Locations" key.
            if (outputHash.ContainsKey("Locations") == true)
            {
                m_locations = outputHash["Locations"] as List<object>;
                DebugUtility.Log("->>>>>> Locations count " + m_locations.Count);
            }
        }
        else
        {
            Debug.LogError("GeoGraphicalCoordinateManager Could not find locations txt file at path " + locationsFilePath);
        }
    }

    public void GetGeographicalCoordinates(Action<string> onCountryCodeFetchSuccess, Action<eFetchStatus> onCountryCodeFetchFailure)
    {
        // The callbacks are stored before any check, so the disabled branch below can use them. A
        // second call replaces the callbacks of a request still running.
        onCountryCodeFetchComplete = onCountryCodeFetchSuccess;
        onCountryCodeFetchFailed = onCountryCodeFetchFailure;
        if (Input.location.isEnabledByUser == true)
        {
            StartCoroutine(getGeographicalCoordinatesCoroutine());
        }
        else
        {
            DebugUtility.Log("LocationServices Not enabled");
            // Reported synchronously, before any coroutine starts.
            onCountryCodeFetchFailed(eFetchStatus.eFetchStatus_locationServiceDisabled);
        }
    }

    private IEnumerator getGeographicalCoordinatesCoroutine()
    {
        Input.location.Start();

        // With one-second polls, this bounds the wait at about 20 seconds.
        int maximumWait = 20;
        // Wait until service initializes
        while (Input.location.status == LocationServiceStatus.Initializing && maximumWait > 0)
        {
            yield return new WaitForSeconds(1);
            maximumWait--;
        }

        // Service didn't initialize in 20 seconds
        if (maximumWait < 1 || Input.location.status == LocationServiceStatus.Failed)
        {
            Input.location.Stop();
            if (maximumWait < 1)
            {
                onCountryCodeFetchFailed(eFetchStatus.eFetchStatus_timedOut);
            }
            else if (Input.location.status == LocationServiceStatus.Failed)
            {
                onCountryCodeFetchFailed(eFetchStatus.eFetchStatus_locationServiceFailed);
            }

            yield break;
        }

        // Only a single fix is taken, and the service is stopped right after reading it.
        float latitude = Input.location.lastData.latitude;
        float longitude = Input.location.lastData.longitude;
        Input.location.Stop();

        // The coordinates are appended in invariant float text form as the latlng query value.
        string urlToQuery = "https://maps.googleapis.com/maps/api/geocode/xml?latlng=" + latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture) + "&sensor=true";
        WWW reverseGeocodeRequest = new WWW(urlToQuery);

        yield return reverseGeocodeRequest;
        if (reverseGeocodeRequest.error != null)
        {
            onCountryCodeFetchFailed(eFetchStatus.eFetchStatus_countryNotFound);
            yield break;
        }

        XmlDocument reverseGeocodeResult = new XmlDocument();
        reverseGeocodeResult.LoadXml(reverseGeocodeRequest.text);
        // Reads the text of the first status element of the response; only "OK" goes on to the
        // address parse.
        if (reverseGeocodeResult.GetElementsByTagName("status").Item(0).ChildNodes.Item(0).Value != "OK")
        {
            onCountryCodeFetchFailed(eFetchStatus.eFetchStatus_countryNotFound);
            yield break;
        }

        string countryCode = null;
        bool countryFound = false;
        // Walks the address components of the first result only. short_name is recorded for every
        // component, and the loop stops at the first component whose type is "country".
        // countryCode therefore holds that component's short name, such as "US" after earlier
        // locality and region entries.
        foreach (XmlNode eachAdressComponent in reverseGeocodeResult.GetElementsByTagName("result").Item(0).ChildNodes)
        {
            if (eachAdressComponent.Name == "address_component")
            {
                foreach (XmlNode eachAddressAttribute in eachAdressComponent.ChildNodes)
                {
                    if (eachAddressAttribute.Name == "short_name")
                    {
                        countryCode = eachAddressAttribute.FirstChild.Value;
                    }

                    if (eachAddressAttribute.Name == "type" && eachAddressAttribute.FirstChild.Value == "country")
                    {
                        countryFound = true;
                    }
                }

                if (countryFound == true)
                {
                    break;
                }
            }
        }

        if (countryFound == true && countryCode != null)
        {
            onCountryCodeFetchComplete(countryCode);
        }
        else
        {
            onCountryCodeFetchFailed(eFetchStatus.eFetchStatus_countryNotFound);
        }
    }

    /// <summary>
    /// Haversine formula on a sphere of radius 6371 km, multiplied by 1000, so the result is in
    /// metres and argument order does not matter. Example: points 0.001 degrees of latitude apart
    /// give dLat ≈ 1.745e-5 rad, a ≈ 7.6e-11, c ≈ 1.745e-5 and d ≈ 111 m.
    /// </summary>
    public float GetDistance(float latitude1, float longitude1, float latitude2, float longitude2)
    {
        float earthRadius = 6371; // km
        float dLat = (latitude2 - latitude1) * Mathf.Deg2Rad;
        float dLon = (longitude2 - longitude1) * Mathf.Deg2Rad;

        float a = Mathf.Sin(dLat / 2) * Mathf.Sin(dLat / 2) + Mathf.Cos(Mathf.Deg2Rad * latitude1) * Mathf.Cos(Mathf.Deg2Rad * latitude2) * Mathf.Sin(dLon / 2) * Mathf.Sin(dLon / 2);
        float c = 2 * Mathf.Asin(Mathf.Sqrt(a));
        float d = (earthRadius * c) * 1000;
        return d;
    }

    /// <summary>
    /// Replaced on each GetGeographicalCoordinates call and invoked with the country short name or
    /// a failure status.
    /// </summary>
    public Action<string> onCountryCodeFetchComplete;
    public Action<eFetchStatus> onCountryCodeFetchFailed;

    /// <summary>
    /// Reports the distance in metres from the given point to the device through
    /// onGetDistanceSuccessComplete. Assign onGetDistanceSuccessFailed before calling, since the
    /// disabled branch invokes it directly.
    /// </summary>
    public void GetDistanceFromCoordinate(float latitude, float longitude)
    {
        if (Input.location.isEnabledByUser == true)
        {
            StartCoroutine(GetDistanceFromCoordinateCoroutine(latitude, longitude));
        }
        else
        {
            DebugUtility.Log("LocationServices Not enabled");
            onGetDistanceSuccessFailed("LocationServices Not enabled");
        }
    }

    private IEnumerator GetDistanceFromCoordinateCoroutine(float latitude, float longitude)
    {
        Input.location.Start();

        int maximumWait = 20;
        // Wait until service initializes
        while (Input.location.status == LocationServiceStatus.Initializing && maximumWait > 0)
        {
            yield return new WaitForSeconds(1);
            maximumWait--;
        }

        // Service didn't initialize in 20 seconds
        if (maximumWait < 1 || Input.location.status == LocationServiceStatus.Failed)
        {
            Input.location.Stop();
            if (maximumWait < 1)
            {
                if (onGetDistanceSuccessFailed != null)
                {
                    onGetDistanceSuccessFailed("LocationServices Timed Out");
                }
            }
            else if (Input.location.status == LocationServiceStatus.Failed && onGetDistanceSuccessFailed != null) {
                    onGetDistanceSuccessFailed("Location service failed");
            }
            yield break;
        }

        float myLatitude = Input.location.lastData.latitude;
        float myLongitude = Input.location.lastData.longitude;
        Input.location.Stop();

        float distance = GetDistance(latitude, longitude, myLatitude, myLongitude);
        if (onGetDistanceSuccessComplete != null)
        {
            onGetDistanceSuccessComplete(distance);
        }
    }

    public Action<float> onGetDistanceSuccessComplete;
    public Action<string> onGetDistanceSuccessFailed;

    /// <summary>
    /// Centre entries from the Locations resource, each a dictionary with "lattitude" and
    /// "longitude" values.
    /// </summary>
    public List<object> m_locations;
    /// <summary>
    /// Index in m_locations of the matched centre; -1 while a search runs or when none matched.
    /// </summary>
    public int m_zenmetroLocaitonIndex = -1;
    /// <summary>
    /// Compared with GetDistance results, so this is 150 metres.
    /// </summary>
    private float m_distanceRange = 150.0f;
    /// <summary>
    /// Set when a search starts and cleared when it ends.
    /// </summary>
    public bool m_isSearchingZenmeTro = false;
    public Action<eFetchStatus> onZenmeTroCenterSearchComplete;

    public void GetNearestZenmeTroCenter()
    {
        // Started by name, so StopCoroutine("SearchZenmeTroCenter") can end a running search.
        StartCoroutine("SearchZenmeTroCenter");
    }

    private IEnumerator SearchZenmeTroCenter()
    {
        m_isSearchingZenmeTro = true;
        // Reset first, so an earlier match never survives a new search.
        m_zenmetroLocaitonIndex = -1;

        float myLatitude = -1f;
        float myLongitude = -1f;
        if (Input.location.isEnabledByUser == false)
        {
            if (onZenmeTroCenterSearchComplete != null)
            {
                onZenmeTroCenterSearchComplete(eFetchStatus.eFetchStatus_locationServiceDisabled);
            }

            m_isSearchingZenmeTro = false;
            yield break;
        }

        Input.location.Start();

        int maxWait = 20;
        // Wait until service initializes
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }

        if (maxWait < 1)
        {
            if (onZenmeTroCenterSearchComplete != null)
            {
                onZenmeTroCenterSearchComplete(eFetchStatus.eFetchStatus_timedOut);
            }

            Input.location.Stop();
            m_isSearchingZenmeTro = false;
            yield break;
        }

        if (Input.location.status == LocationServiceStatus.Failed)
        {
            if (onZenmeTroCenterSearchComplete != null)
            {
                onZenmeTroCenterSearchComplete(eFetchStatus.eFetchStatus_locationServiceFailed);
            }

            Input.location.Stop();
            m_isSearchingZenmeTro = false;
            yield break;
        }

        myLatitude = Input.location.lastData.latitude;
        myLongitude = Input.location.lastData.longitude;
        Input.location.Stop();

        for (int i = 0; i < m_locations.Count; i++)
        {
            Dictionary<string, object> location = m_locations[i] as Dictionary<string, object>;
            // Convert.ToDecimal accepts the int, float or string values the parser produces, so
            // "12" and "12.5" both convert. The key spelling "lattitude" must match the data file.
            float longitude = (float)System.Convert.ToDecimal(location["longitude"], CultureInfo.InvariantCulture);
            float lattitude = (float)System.Convert.ToDecimal(location["lattitude"], CultureInfo.InvariantCulture);

            float distance = GetDistance(myLatitude, myLongitude, lattitude, longitude);

            // The first centre in list order within range wins, not the nearest. With centres at
            // 120 m and then 30 m, index 0 is chosen.
            if (distance <= m_distanceRange)
            {
                DebugUtility.Log("->>>>>> In ZenmeTro center " + i);
                m_zenmetroLocaitonIndex = i;
                break;
            }
        }

        m_isSearchingZenmeTro = false;
        // No centre in range is reported with eFetchStatus_countryNotFound; on success, the match
        // is read from m_zenmetroLocaitonIndex.
        if (m_zenmetroLocaitonIndex == -1)
        {
            if (onZenmeTroCenterSearchComplete != null)
            {
                onZenmeTroCenterSearchComplete(eFetchStatus.eFetchStatus_countryNotFound);
            }
        }
        else
        {
            if (onZenmeTroCenterSearchComplete != null)
            {
                onZenmeTroCenterSearchComplete(eFetchStatus.eFetchStatus_success);
            }
        }
    }
}
