// Namespaces that first-commit files import but that hold none of the types they use.
