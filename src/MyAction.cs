public delegate void MyAction();
public delegate bool MyBoolAction();
