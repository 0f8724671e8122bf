using UnityEngine;
public static class DetectionBox
{
    /// <summary>
    /// Returns one entry per overlapping collider on the layer, in the same order. An entry is null
    /// when that collider has no T, and the array is empty when nothing overlaps.
    /// </summary>
    public static T[] CheckBox<T>(Vector2 origin, Vector2 size, float angle, LayerMask layer)
    {
        Collider2D[] results = Physics2D.OverlapBoxAll(origin, size, angle, layer);//Todos los colliders con una layer especifica dentro de la caja, puede haber mas de un elemento(enemigo)

        if (results != null)//Si no es null me devuelve todos los elementos que estan detectados con esa layer dentro del rayo
        {
            T[] Ts = new T[results.Length];//Son tantas posiciones como results


            for (int i = 0; i < Ts.Length; i++)//recorro todos los elementos que he detectado y miro si llevan <T>
            {
                Ts[i] = results[i].GetComponent<T>();
            }


            return Ts;
        }

        return null;
    }
}
