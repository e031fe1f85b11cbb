using UnityEngine;

public class delegateTest : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
		Test1 test1;
		test1 = new Test1();
		test1.Method();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	public class Test1
	{
		public void Method()
		{
			Test2 test2;
			Test2.Delegate callBack;
			test2 = new Test2();
			// CallBack is wrapped in Test2's delegate type and passed in, so Test2 runs it without
			// knowing Test1; the log prints once per Start.
			callBack = new Test2.Delegate(CallBack);
			test2.Method(callBack);
		}

		public void CallBack()
		{
			Debug.Log("処理終わったよー");
		}
	}
	public class Test2
	{
		//デリゲート型
		public delegate void Delegate();

		//委譲を扱うメソッド
		public void Method(Delegate delegateMethod)
		{
			// This runs the callback synchronously before Method returns; a null delegate would
			// throw NullReferenceException here.
			delegateMethod();
		}
	}

}
