using EvklidFunctions;
using UnityEngine;

public class BaseNormalMode : BaseMode
{   //класс, от которого наследуются все обычные инструменты
    protected PointGetter pointGetter;  
    public bool used;
    
    public BaseNormalMode()
    {
        pointGetter = new PointGetter();
    }

    public virtual void Finish(bool undoChanges = false)
    {//окончание, undoChanges - инструмент закончился раньше времени, по возможности откатить изменения
        used = false;
    }
    
    public virtual void Update()
    {   //Считывает клавиши мыши
    }
}
