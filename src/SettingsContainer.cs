using UnityEngine;

public class SettingsContainer : ContainerElementBase
{
    public override void Init()
    {
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
