/*
 * Stack pool of component clones. Pop returns the last pushed instance, or instantiates a fresh
 * copy of the template when the stack is empty, parenting it under the root with its local layout
 * kept. Push stores an instance as it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectsPool<T> where T : Component
{
	private T _template;

	private Transform _root;

	private Stack<T> _pool = new Stack<T>();

	public ObjectsPool(T baseObject)
	{
		_template = baseObject;
	}

	public ObjectsPool(T baseObject, Transform rootTransform)
	{
		_root = rootTransform;
		_template = baseObject;
	}

	public T Pop()
	{
		if (_pool.Count == 0)
		{
			AddObjectToPool();
		}
		return _pool.Pop();
	}

	public void Push(T obj)
	{
		_pool.Push(obj);
	}

	private void AddObjectToPool()
	{
		T val = Object.Instantiate(_template);
		if (_root != null)
		{
			val.transform.SetParent(_root, false);
		}
		_pool.Push(val);
	}
}
