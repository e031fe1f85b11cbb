using System.Linq;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    [Fact]
    public void DelegateTestLogsItsCallbackOnceWhenItStarts()
    {
        Runtime.RegisterScene("DelegateTest", () => new GameObject("Tester").AddComponent<delegateTest>());
        Runtime.Boot("DelegateTest");
        Runtime.Frames(3);
        Assert.Single(Runtime.Log, line => line == "処理終わったよー");
    }
}
