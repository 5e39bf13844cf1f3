/*
 * Serializable description of a partner app. It holds identifiers for each store, lists of image
 * URLs, a weight used when picking a promotion, and an install status that starts at NONE;
 * ToString renders it as JSON.
 */
using System;
using System.Collections.Generic;
using Welrinor;

[Serializable]
public class PromoApp
{
    public PromoApp()
    {
        iconUrls = new List<string>();
        interstitialUrls = new List<string>();
        rankOrder = 0;
        status = Status.NONE;
    }
    /// <summary>
    /// Chains to the default constructor so the lists are fresh, then prepends baseUrl to each URL,
    /// so "dir/" and "icon.png" give "dir/icon.png". Status is not copied and stays NONE.
    /// </summary>
    public PromoApp(PromoApp copy, string baseUrl) : this()
    {
        name = copy.name;
        description = copy.description;
        package = copy.package;
        iosId = copy.iosId;
        amazonPackage = copy.amazonPackage;
        iosUrl = copy.iosUrl;
        rankOrder = copy.rankOrder;
        weightage = copy.weightage;
        foreach (var url in copy.iconUrls)
        {
            iconUrls.Add(baseUrl + url);
        }
        foreach (var url in copy.interstitialUrls)
        {
            interstitialUrls.Add(baseUrl + url);
        }
    }
    public string name { get; set; }
    public string description { get; set; }
    public string package { get; set; }
    public string iosId { get; set; }
    public string amazonPackage { get; set; }
    public string iosUrl { get; set; }
    public List<string> iconUrls { get; set; }
    public List<string> interstitialUrls { get; set; }
    public int rankOrder { get; set; }
    public int weightage { get; set; }

    public enum Status
    {
        NONE, NOT_INSTALLED, INSTALLED
    }
    public Status status { get; set; }

    public override string ToString()
    {
        return WelrinorJsonConvert.Serialize(this);
    }
}
