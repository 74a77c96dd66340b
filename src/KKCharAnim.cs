namespace KKCharAnim { }
